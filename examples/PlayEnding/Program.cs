// A caller's side of the wrapper: makes the native arguments, creates a controller, starts the ending and
// steps its state machine once.
using System;
using CriwareExtensions;
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.Runtime;
using Il2CppSystem.Threading;
using ST.Sounds.Domain;
using ST.Visuals.Components;
using UnityEngine.Video;

// The wrappers below are built over zeroed native objects allocated by class pointer; reading
// Il2CppClassPointerStore<T> runs T's static constructor first, which looks that class up.
unsafe
{
    var videoPlayer = new VideoPlayer(IL2CPP.il2cpp_object_new(Il2CppClassPointerStore<VideoPlayer>.NativeClassPtr));
    var musicManager = new BackGroundMusicManager(IL2CPP.il2cpp_object_new(Il2CppClassPointerStore<BackGroundMusicManager>.NativeClassPtr));
    var bgm = new SoundData(IL2CPP.il2cpp_object_new(Il2CppClassPointerStore<SoundData>.NativeClassPtr));
    // Writes 1, 2, 3, 4 into the first bytes of the SoundData value, so the print at the end can
    // show whether the controller kept a copy of them.
    var bytes = (byte*)IL2CPP.il2cpp_object_unbox(bgm.Pointer);
    for (var i = 0; i < 4; i++) bytes[i] = (byte)(i + 1);

    var controller = new CreditRollController(videoPlayer, musicManager, bgm);
    controller._fadeTime = 1.5f;
    var token = new CancellationToken(IL2CPP.il2cpp_object_new(Il2CppClassPointerStore<CancellationToken>.NativeClassPtr));
    // PlayEnding already takes the state machine's first step; the tests expect state 0 here and
    // -2 after one more MoveNext.
    var task = controller.PlayEnding(token);
    // The UniTask's first field is the boxed state machine of the native routine.
    var stateMachine = new CreditRollController._PlayEnding_d__6(*(IntPtr*)IL2CPP.il2cpp_object_unbox(task.Pointer));
    // Read now, since MoveNext advances this same box.
    var stateAfterPlayEnding = stateMachine.__1__state;
    stateMachine.MoveNext();

    var held = (byte*)IL2CPP.il2cpp_object_unbox(controller._bgm.Pointer);
    // Each field read gives a new wrapper, so identity is judged by the native pointer.
    Console.WriteLine($"video player held: {controller._videoPlayer.Pointer == videoPlayer.Pointer}");
    Console.WriteLine($"music manager held: {controller._backGroundMusicManager.Pointer == musicManager.Pointer}");
    Console.WriteLine($"bgm bytes: {held[0]} {held[1]} {held[2]} {held[3]}");
    Console.WriteLine($"fade time: {controller._fadeTime}");
    Console.WriteLine($"state after PlayEnding: {stateAfterPlayEnding}");
    Console.WriteLine($"state after MoveNext: {stateMachine.__1__state}");
}
