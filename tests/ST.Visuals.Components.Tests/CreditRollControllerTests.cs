/*
 * Drives the CreditRollController wrapper against native memory: field reads and writes, the
 * constructor, PlayEnding and the state machine it returns. The helpers allocate zeroed native
 * objects by class pointer and view a box's payload as longs, so a test can plant and check the
 * first eight bytes of a value type. Object fields are compared by Pointer because each read
 * builds a fresh wrapper, while value-type fields come back as copies. PlayEnding's UniTask is
 * unboxed to reach the boxed state machine held in its first field.
 */
using System;
using CriwareExtensions;
using Cysharp.Threading.Tasks;
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.Runtime;
using Il2CppSystem.Threading;
using ST.Sounds.Domain;
using ST.Visuals.Components;
using UnityEngine.Video;
using Xunit;

public unsafe class CreditRollControllerTests
{
    private static IntPtr New<T>() => IL2CPP.il2cpp_object_new(Il2CppClassPointerStore<T>.NativeClassPtr);

    private static long* Data(Il2CppObjectBase box) => (long*)IL2CPP.il2cpp_object_unbox(box.Pointer);

    /// <summary>
    /// Every argument is a zeroed but non-null object, which is enough for PlayEnding's first step
    /// to pass its null check on the video player.
    /// </summary>
    private static CreditRollController Created() =>
        new(new VideoPlayer(New<VideoPlayer>()), new BackGroundMusicManager(New<BackGroundMusicManager>()), new SoundData(New<SoundData>()));

    private static CreditRollController._PlayEnding_d__6 StateMachineOf(UniTask task) => new(*(IntPtr*)IL2CPP.il2cpp_object_unbox(task.Pointer));

    [Fact]
    public void WrappedLiveControllerReadsAndWritesItsNativeFields()
    {
        // Wraps a zeroed native controller without running its constructor, so every field starts
        // as null or zero.
        var controller = new CreditRollController(New<CreditRollController>());
        var videoPlayer = new VideoPlayer(New<VideoPlayer>());
        var musicManager = new BackGroundMusicManager(New<BackGroundMusicManager>());
        controller._videoPlayer = videoPlayer;
        controller._backGroundMusicManager = musicManager;
        Assert.Equal(videoPlayer.Pointer, controller._videoPlayer.Pointer);
        // Two reads give two wrapper objects over one pointer.
        Assert.NotSame(controller._videoPlayer, controller._videoPlayer);
        Assert.Equal(musicManager.Pointer, controller._backGroundMusicManager.Pointer);
        // Null is stored as a zero pointer and reads back as null, leaving the neighbouring field
        // untouched.
        controller._videoPlayer = null;
        Assert.Null(controller._videoPlayer);
        Assert.Equal(musicManager.Pointer, controller._backGroundMusicManager.Pointer);

        controller._fadeTime = 1.5f;
        controller._curTime = 2.5f;
        Assert.Equal(1.5f, controller._fadeTime);
        Assert.Equal(2.5f, controller._curTime);

        *Data(controller._bgm) = 7;
        // The _bgm getter hands back a box holding a copy, so the 7 never reaches the controller,
        // whose zeroed field still reads 0.
        Assert.Equal(0, *Data(controller._bgm));
    }

    [Fact]
    public void ConstructorKeepsItsArgumentsInNativeFields()
    {
        var videoPlayer = new VideoPlayer(New<VideoPlayer>());
        var bgm = new SoundData(New<SoundData>());
        *Data(bgm) = 42;
        var controller = new CreditRollController(videoPlayer, null, bgm);
        Assert.Equal(videoPlayer.Pointer, controller._videoPlayer.Pointer);
        Assert.Null(controller._backGroundMusicManager);
        Assert.Equal(42, *Data(controller._bgm));
        *Data(bgm) = 43;
        // The value was copied when the controller was built, so the later write of 43 to the
        // caller's box does not show.
        Assert.Equal(42, *Data(controller._bgm));

        // A null SoundData throws, because its value has to be read to be passed.
        Assert.Throws<NullReferenceException>(() => new CreditRollController(videoPlayer, null, null));
    }

    [Fact]
    public void PlayEndingStartsTheNativeRoutine()
    {
        var controller = Created();
        // Set to 3 so the reset to 0 by PlayEnding's first step can be seen.
        controller._curTime = 3f;
        var token = new CancellationToken(New<CancellationToken>());
        *Data(token) = 0x5EED;
        var stateMachine = StateMachineOf(controller.PlayEnding(token));
        Assert.Equal(0, stateMachine.__1__state);
        Assert.Equal(controller.Pointer, stateMachine.__4__this.Pointer);
        Assert.Equal(0x5EED, *Data(stateMachine.cancellationToken));
        Assert.Equal(0f, controller._curTime);

        // The token is a value type and null cannot be passed, so this fails before any native
        // call.
        Assert.Throws<NullReferenceException>(() => controller.PlayEnding(null));
        var bare = new CreditRollController(New<CreditRollController>());
        // With no video player, the native routine raises a NullReferenceException, which surfaces
        // as an Il2CppException whose message names that class.
        var error = Assert.Throws<Il2CppException>(() => bare.PlayEnding(token));
        Assert.Contains("NullReferenceException", error.Message);
    }

    [Fact]
    public void StateMachineAdvancesOnlyTheBoxItWraps()
    {
        var stateMachine = StateMachineOf(Created().PlayEnding(new CancellationToken(New<CancellationToken>())));
        // A second box holding a byte copy of the state machine; it stays at state 0 while the
        // original advances.
        var copy = new CreditRollController._PlayEnding_d__6(IL2CPP.il2cpp_value_box(
            Il2CppClassPointerStore<CreditRollController._PlayEnding_d__6>.NativeClassPtr, IL2CPP.il2cpp_object_unbox(stateMachine.Pointer)));
        stateMachine.MoveNext();
        stateMachine.SetStateMachine(null);
        Assert.Equal(-2, stateMachine.__1__state);
        Assert.Equal(0, copy.__1__state);
        // The awaiter field comes back boxed, so its first word is the Awaiter class pointer.
        Assert.Equal(Il2CppClassPointerStore<UniTask.Awaiter>.NativeClassPtr, *(IntPtr*)stateMachine.__u__1.Pointer);

        var other = new CreditRollController(New<CreditRollController>());
        stateMachine.__4__this = other;
        Assert.Equal(other.Pointer, stateMachine.__4__this.Pointer);
    }
}
