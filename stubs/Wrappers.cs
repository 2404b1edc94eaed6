// Stand-ins for the wrappers that Il2CppInterop generates from the game's other assemblies (mscorlib,
// UnityEngine.VideoModule, ST.Sounds.Domain, CriwareExtensions, UniTask): only the types that the
// wrapper file names, each with its pointer constructor, and its class lookup where a caller boxes or
// allocates it.
using System;
using Il2CppInterop.Runtime;
using Il2CppInterop.Runtime.Runtime;

namespace Il2CppSystem
{
    public class Object : Il2CppObjectBase
    {
        public Object(IntPtr pointer) : base(pointer)
        {
        }
    }

    public class ValueType : Object
    {
        public ValueType(IntPtr pointer) : base(pointer)
        {
        }
    }
}

namespace Il2CppSystem.Threading
{
    public sealed class CancellationToken : ValueType
    {
        static CancellationToken()
        {
            Il2CppClassPointerStore<CancellationToken>.NativeClassPtr = IL2CPP.GetIl2CppClass("mscorlib.dll", "System.Threading", "CancellationToken");
        }

        public CancellationToken(IntPtr pointer) : base(pointer)
        {
        }
    }
}

namespace Il2CppSystem.Runtime.CompilerServices
{
    public class IAsyncStateMachine : Object
    {
        public IAsyncStateMachine(IntPtr pointer) : base(pointer)
        {
        }
    }
}

namespace UnityEngine.Video
{
    /// <summary>
    /// Derives straight from Il2CppSystem.Object here, while UnityEngine's VideoPlayer is a
    /// Behaviour, so no Behaviour or Component members reach it.
    /// </summary>
    public sealed class VideoPlayer : Il2CppSystem.Object
    {
        static VideoPlayer()
        {
            Il2CppClassPointerStore<VideoPlayer>.NativeClassPtr = IL2CPP.GetIl2CppClass("UnityEngine.VideoModule.dll", "UnityEngine.Video", "VideoPlayer");
        }

        public VideoPlayer(IntPtr pointer) : base(pointer)
        {
        }
    }
}

namespace ST.Sounds.Domain
{
    public class BackGroundMusicManager : Il2CppSystem.Object
    {
        static BackGroundMusicManager()
        {
            Il2CppClassPointerStore<BackGroundMusicManager>.NativeClassPtr = IL2CPP.GetIl2CppClass("ST.Sounds.Domain.dll", "ST.Sounds.Domain", "BackGroundMusicManager");
        }

        public BackGroundMusicManager(IntPtr pointer) : base(pointer)
        {
        }
    }
}

namespace CriwareExtensions
{
    public sealed class SoundData : Il2CppSystem.ValueType
    {
        static SoundData()
        {
            Il2CppClassPointerStore<SoundData>.NativeClassPtr = IL2CPP.GetIl2CppClass("CriwareExtensions.dll", "CriwareExtensions", "SoundData");
        }

        public SoundData(IntPtr pointer) : base(pointer)
        {
        }
    }
}

namespace Cysharp.Threading.Tasks
{
    public sealed class UniTask : Il2CppSystem.ValueType
    {
        static UniTask()
        {
            Il2CppClassPointerStore<UniTask>.NativeClassPtr = IL2CPP.GetIl2CppClass("UniTask.dll", "Cysharp.Threading.Tasks", "UniTask");
        }

        public UniTask(IntPtr pointer) : base(pointer)
        {
        }

        public sealed class Awaiter : Il2CppSystem.ValueType
        {
            static Awaiter()
            {
                Il2CppClassPointerStore<Awaiter>.NativeClassPtr = IL2CPP.GetIl2CppNestedType(Il2CppClassPointerStore<UniTask>.NativeClassPtr, "Awaiter");
            }

            public Awaiter(IntPtr pointer) : base(pointer)
            {
            }
        }
    }
}

namespace Cysharp.Threading.Tasks.CompilerServices
{
    public sealed class AsyncUniTaskMethodBuilder : Il2CppSystem.ValueType
    {
        static AsyncUniTaskMethodBuilder()
        {
            Il2CppClassPointerStore<AsyncUniTaskMethodBuilder>.NativeClassPtr = IL2CPP.GetIl2CppClass("UniTask.dll", "Cysharp.Threading.Tasks.CompilerServices", "AsyncUniTaskMethodBuilder");
        }

        public AsyncUniTaskMethodBuilder(IntPtr pointer) : base(pointer)
        {
        }
    }
}
