// Stand-in for the game's native IL2CPP runtime (GameAssembly): a plain host in managed code over unmanaged
// memory, holding just the classes that the wrappers name and the native bodies of their methods. Objects
// and boxes are laid out as IL2CPP lays them, a two-pointer header (the class first) and then the fields.
// Nothing is ever collected: memory is not freed.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal static unsafe class GameAssembly
{
    private const int Header = 16;

    private delegate IntPtr Body(IntPtr obj, void** args);

    private sealed class Klass
    {
        public string Name;
        public int Size;
        public IntPtr Pointer;
        public readonly Dictionary<string, IntPtr> Fields = new(), Nested = new();
        public readonly Dictionary<int, IntPtr> Methods = new();
    }

    // A native exception on its way up to il2cpp_runtime_invoke.
    private sealed class NativeThrow(IntPtr exception) : Exception
    {
        public readonly IntPtr Exception = exception;
    }

    private static readonly Dictionary<(string, string), IntPtr> Classes = new();

    private static readonly Klass Controller, StateMachine, UniTask, CancellationToken, SoundData;

    static GameAssembly()
    {
        Define("UnityEngine.VideoModule.dll", "UnityEngine.Video.VideoPlayer", 0);
        Define("ST.Sounds.Domain.dll", "ST.Sounds.Domain.BackGroundMusicManager", 0);
        Define("mscorlib.dll", "System.NullReferenceException", 0);
        SoundData = Define("CriwareExtensions.dll", "CriwareExtensions.SoundData", 16);
        CancellationToken = Define("mscorlib.dll", "System.Threading.CancellationToken", 8);
        UniTask = Define("UniTask.dll", "Cysharp.Threading.Tasks.UniTask", 16);
        var awaiter = Nest(UniTask, "Awaiter", 16);
        var builder = Define("UniTask.dll", "Cysharp.Threading.Tasks.CompilerServices.AsyncUniTaskMethodBuilder", 16);
        Controller = Define("ST.Visuals.Components.dll", "ST.Visuals.Components.CreditRollController", 0,
            ("_videoPlayer", IntPtr.Size), ("_backGroundMusicManager", IntPtr.Size), ("_bgm", SoundData.Size), ("_fadeTime", sizeof(float)), ("_curTime", sizeof(float)));
        StateMachine = Nest(Controller, "<PlayEnding>d__6", 0,
            ("<>1__state", sizeof(int)), ("<>t__builder", builder.Size), ("<>4__this", IntPtr.Size), ("cancellationToken", CancellationToken.Size), ("<>u__1", awaiter.Size));
        Method(Controller, 100663297, Constructor);
        Method(Controller, 100663298, PlayEnding);
        Method(StateMachine, 100663299, MoveNext);
        Method(StateMachine, 100663300, (obj, args) => IntPtr.Zero);
    }

    // The ctor keeps its arguments: two object pointers and a pointer to SoundData's value.
    private static IntPtr Constructor(IntPtr obj, void** args)
    {
        *(IntPtr*)Field(obj, Controller, "_videoPlayer") = (IntPtr)args[0];
        *(IntPtr*)Field(obj, Controller, "_backGroundMusicManager") = (IntPtr)args[1];
        Buffer.MemoryCopy(args[2], Field(obj, Controller, "_bgm"), SoundData.Size, SoundData.Size);
        return IntPtr.Zero;
    }

    // Boxes a new state machine over this controller and the token, runs it once and hands back a boxed
    // UniTask whose first field is that state machine.
    private static IntPtr PlayEnding(IntPtr obj, void** args)
    {
        var box = il2cpp_object_new(StateMachine.Pointer);
        *(IntPtr*)Field(box, StateMachine, "<>4__this") = obj;
        Buffer.MemoryCopy(args[0], Field(box, StateMachine, "cancellationToken"), CancellationToken.Size, CancellationToken.Size);
        *(int*)Field(box, StateMachine, "<>1__state") = -1;
        MoveNext(il2cpp_object_unbox(box), null);
        var task = il2cpp_object_new(UniTask.Pointer);
        *(IntPtr*)il2cpp_object_unbox(task) = box;
        return task;
    }

    // Runs on the unboxed data: from state -1 it starts the ending, from state 0 it ends it.
    private static IntPtr MoveNext(IntPtr data, void** args)
    {
        var box = data - Header;
        var state = (int*)Field(box, StateMachine, "<>1__state");
        if (*state == -1)
        {
            var controller = *(IntPtr*)Field(box, StateMachine, "<>4__this");
            if (controller == IntPtr.Zero || *(IntPtr*)Field(controller, Controller, "_videoPlayer") == IntPtr.Zero)
                throw new NativeThrow(il2cpp_object_new(Classes[("mscorlib.dll", "System.NullReferenceException")]));
            *(float*)Field(controller, Controller, "_curTime") = 0f;
            *state = 0;
        }
        else if (*state == 0)
        {
            *state = -2;
        }
        return IntPtr.Zero;
    }

    private static Klass Define(string assembly, string fullName, int size, params (string Name, int Size)[] fields)
    {
        var klass = New(fullName, size, fields);
        Classes[(assembly, fullName)] = klass.Pointer;
        return klass;
    }

    private static Klass Nest(Klass outer, string name, int size, params (string Name, int Size)[] fields)
    {
        var klass = New(outer.Name + "/" + name, size, fields);
        outer.Nested[name] = klass.Pointer;
        return klass;
    }

    // A class's native pointer is a handle to its record. Fields are laid out one after another past the
    // header, each on an eight-byte boundary; a field's native info is a block holding its offset.
    private static Klass New(string name, int size, (string Name, int Size)[] fields)
    {
        var klass = new Klass { Name = name, Size = size };
        klass.Pointer = GCHandle.ToIntPtr(GCHandle.Alloc(klass));
        foreach (var (fieldName, fieldSize) in fields)
        {
            var info = Marshal.AllocHGlobal(sizeof(uint));
            *(uint*)info = (uint)(Header + klass.Size);
            klass.Fields[fieldName] = info;
            klass.Size += (fieldSize + 7) & ~7;
        }
        return klass;
    }

    private static void Method(Klass klass, int token, Body body) => klass.Methods[token] = GCHandle.ToIntPtr(GCHandle.Alloc(body));

    private static Klass ClassOf(IntPtr klass) => (Klass)GCHandle.FromIntPtr(klass).Target;

    private static byte* Field(IntPtr obj, Klass klass, string name) => (byte*)obj + il2cpp_field_get_offset(klass.Fields[name]);

    public static IntPtr FindClass(string assembly, string fullName) => Classes.GetValueOrDefault((assembly, fullName));

    public static IntPtr FindNested(IntPtr klass, string name) => ClassOf(klass).Nested.GetValueOrDefault(name);

    public static IntPtr FindField(IntPtr klass, string name) => ClassOf(klass).Fields.GetValueOrDefault(name);

    public static IntPtr FindMethod(IntPtr klass, int token) => ClassOf(klass).Methods.GetValueOrDefault(token);

    public static string ClassNameOf(IntPtr obj) => ClassOf(*(IntPtr*)obj).Name;

    // The classes here have no static constructors to run.
    public static void il2cpp_runtime_class_init(IntPtr klass)
    {
    }

    public static uint il2cpp_field_get_offset(IntPtr field) => *(uint*)field;

    public static IntPtr il2cpp_object_new(IntPtr klass)
    {
        var obj = (IntPtr)NativeMemory.AllocZeroed((nuint)(Header + ClassOf(klass).Size));
        *(IntPtr*)obj = klass;
        return obj;
    }

    public static IntPtr il2cpp_object_unbox(IntPtr obj) => obj + Header;

    public static IntPtr il2cpp_value_box(IntPtr klass, IntPtr data)
    {
        var box = il2cpp_object_new(klass);
        var size = ClassOf(klass).Size;
        Buffer.MemoryCopy((void*)data, (void*)il2cpp_object_unbox(box), size, size);
        return box;
    }

    public static void il2cpp_gc_wbarrier_set_field(IntPtr obj, IntPtr targetAddress, IntPtr gcObj) => *(IntPtr*)targetAddress = gcObj;

    public static IntPtr il2cpp_runtime_invoke(IntPtr method, IntPtr obj, void** param, ref IntPtr exc)
    {
        try
        {
            return ((Body)GCHandle.FromIntPtr(method).Target)(obj, param);
        }
        catch (NativeThrow thrown)
        {
            exc = thrown.Exception;
            return IntPtr.Zero;
        }
    }
}
