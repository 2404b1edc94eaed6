// Stand-in for Il2CppInterop's runtime library (Il2CppInterop.Runtime, Il2CppInterop.Common): only the
// members that the wrappers call. The native calls go to the stand-in host in GameAssembly.cs.
using System;
using System.Runtime.CompilerServices;
using Il2CppInterop.Runtime.Runtime;

namespace Il2CppInterop.Runtime
{
    public class Il2CppObjectBase
    {
        /// <summary>
        /// The pointer is kept bare, while Il2CppInterop's base holds the object through an IL2CPP
        /// GC handle.
        /// </summary>
        public Il2CppObjectBase(IntPtr pointer) => Pointer = pointer;

        public IntPtr Pointer { get; }
    }

    public static unsafe class IL2CPP
    {
        public static IntPtr GetIl2CppClass(string assemblyName, string namespaze, string className) => GameAssembly.FindClass(assemblyName, namespaze + "." + className);

        public static IntPtr GetIl2CppNestedType(IntPtr enclosingType, string nestedTypeName) => GameAssembly.FindNested(enclosingType, nestedTypeName);

        public static IntPtr GetIl2CppField(IntPtr clazz, string fieldName) => GameAssembly.FindField(clazz, fieldName);

        public static IntPtr GetIl2CppMethodByToken(IntPtr clazz, int token) => GameAssembly.FindMethod(clazz, token);

        public static void il2cpp_runtime_class_init(IntPtr klass) => GameAssembly.il2cpp_runtime_class_init(klass);

        public static uint il2cpp_field_get_offset(IntPtr field) => GameAssembly.il2cpp_field_get_offset(field);

        public static IntPtr il2cpp_object_new(IntPtr klass) => GameAssembly.il2cpp_object_new(klass);

        public static IntPtr il2cpp_object_unbox(IntPtr obj) => GameAssembly.il2cpp_object_unbox(obj);

        public static IntPtr il2cpp_value_box(IntPtr klass, IntPtr data) => GameAssembly.il2cpp_value_box(klass, data);

        public static void il2cpp_gc_wbarrier_set_field(IntPtr obj, IntPtr targetAddress, IntPtr gcObj) => GameAssembly.il2cpp_gc_wbarrier_set_field(obj, targetAddress, gcObj);

        public static IntPtr il2cpp_runtime_invoke(IntPtr method, IntPtr obj, void** param, ref IntPtr exc) => GameAssembly.il2cpp_runtime_invoke(method, obj, param, ref exc);

        public static IntPtr Il2CppObjectBaseToPtr(Il2CppObjectBase obj) => obj?.Pointer ?? IntPtr.Zero;

        public static IntPtr Il2CppObjectBaseToPtrNotNull(Il2CppObjectBase obj) => obj?.Pointer ?? throw new NullReferenceException();
    }

    public class Il2CppException : Exception
    {
        /// <summary>
        /// The message is only the native class's name, while Il2CppInterop builds it from the
        /// native exception's formatted text.
        /// </summary>
        public Il2CppException(IntPtr exception) : base(GameAssembly.ClassNameOf(exception))
        {
        }

        public static void RaiseExceptionIfNecessary(IntPtr returnedException)
        {
            if (returnedException != IntPtr.Zero) throw new Il2CppException(returnedException);
        }
    }
}

namespace Il2CppInterop.Runtime.Runtime
{
    public static class Il2CppClassPointerStore<T>
    {
        public static IntPtr NativeClassPtr;

        // Running T's static constructor resolves its native class on first use.
        static Il2CppClassPointerStore() => RuntimeHelpers.RunClassConstructor(typeof(T).TypeHandle);
    }
}

namespace Il2CppInterop.Runtime.Attributes
{
    public class ObfuscatedNameAttribute(string obfuscatedName) : Attribute
    {
        public string ObfuscatedName { get; } = obfuscatedName;
    }
}

namespace Il2CppInterop.Common.Attributes
{
    public class CallerCountAttribute(int count) : Attribute
    {
        public int Count { get; } = count;
    }

    public class CachedScanResultsAttribute : Attribute
    {
        public int RefRangeStart, RefRangeEnd, XrefRangeStart, XrefRangeEnd;
        public long MetadataInitTokenRva, MetadataInitFlagRva;
    }
}
