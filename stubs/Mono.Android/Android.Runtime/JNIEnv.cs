// Stand-in for Mono.Android's Android.Runtime.JNIEnv: JNI calls into the in-process Java side (JavaVM/JavaVM.cs).
using System;
using Java.Interop;

namespace Android.Runtime
{
	public static unsafe class JNIEnv
	{
		public static IntPtr FindClass(string className) => JavaVM.ClassHandle(JavaVM.FindClass(className));

		public static IntPtr GetObjectClass(IntPtr jobject) => JavaVM.ClassHandle(JavaVM.Get(jobject).Class);

		public static string GetClassNameFromInstance(IntPtr jobject) => JavaVM.Get(jobject).Class.Name.Replace('/', '.');

		public static bool IsInstanceOf(IntPtr jobject, IntPtr jclass)
		{
			return jobject == IntPtr.Zero || JavaVM.IsInstanceOf(JavaVM.Get(jobject), (JavaClass)JavaVM.Get(jclass).Value);
		}

		public static IntPtr GetMethodID(IntPtr jclass, string name, string signature) => JavaVM.MethodId(name, signature);

		public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod) => JavaVM.CallJni(jobject, jmethod, null);

		public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => JavaVM.CallJni(jobject, jmethod, parms);

		public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => (IntPtr)JavaVM.CallJni(jobject, jmethod, null);

		public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => (IntPtr)JavaVM.CallJni(jobject, jmethod, parms);

		public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod) => (bool)JavaVM.CallJni(jobject, jmethod, null);

		public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => (bool)JavaVM.CallJni(jobject, jmethod, parms);

		public static int CallIntMethod(IntPtr jobject, IntPtr jmethod) => (int)JavaVM.CallJni(jobject, jmethod, null);

		public static int CallIntMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => (int)JavaVM.CallJni(jobject, jmethod, parms);

		public static float CallFloatMethod(IntPtr jobject, IntPtr jmethod) => (float)JavaVM.CallJni(jobject, jmethod, null);

		public static float CallFloatMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => (float)JavaVM.CallJni(jobject, jmethod, parms);

		public static IntPtr StartCreateInstance(string jniClassName, string signature, params JValue[] constructorParameters)
		{
			return JavaVM.Allocate(JavaVM.FindClass(jniClassName), null, true).Handle;
		}

		public static void FinishCreateInstance(IntPtr instance, string signature, params JValue[] constructorParameters)
		{
			JavaObject o = JavaVM.Get(instance);
			fixed (JValue* p = constructorParameters)
				JavaVM.Construct(o, o.Class, signature, JavaVM.Read(p, signature));
		}

		public static IntPtr NewString(string text) => text == null ? IntPtr.Zero : JavaVM.NewValue("java/lang/String", text).Handle;

		public static string GetString(IntPtr value, JniHandleOwnership transfer) => value == IntPtr.Zero ? null : JavaVM.Get(value).Value as string;

		public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;

		public static IntPtr NewGlobalRef(IntPtr jobject) => jobject;

		public static void DeleteGlobalRef(IntPtr jobject)
		{
		}

		public static void DeleteLocalRef(IntPtr jobject)
		{
		}
	}
}
