// Stand-in for Java.Interop's JniPeerMembers: the Java class of a bound type and its method calls into the in-process Java side.
using System;
using Android.Runtime;

namespace Java.Interop
{
	public class JniPeerMembers
	{
		public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
		{
			JniPeerType = new JniType(JavaVM.FindClass(jniPeerTypeName));
			ManagedPeerType = managedPeerType;
			JavaVM.AddType(jniPeerTypeName, managedPeerType);
			InstanceMethods = new JniInstanceMethods(this);
			StaticMethods = new JniStaticMethods(this);
		}

		public JniType JniPeerType { get; }

		public Type ManagedPeerType { get; }

		public JniInstanceMethods InstanceMethods { get; }

		public JniStaticMethods StaticMethods { get; }

		static void Split(string encodedMember, out string name, out string signature)
		{
			int dot = encodedMember.IndexOf(".(");
			name = encodedMember.Substring(0, dot);
			signature = encodedMember.Substring(dot + 1);
		}

		public sealed unsafe class JniInstanceMethods
		{
			readonly JniPeerMembers members;

			internal JniInstanceMethods(JniPeerMembers members)
			{
				this.members = members;
			}

			public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgs parameters)
			{
				return new JniObjectReference(JavaVM.Allocate(members.JniPeerType.Class, null, declaringType != members.ManagedPeerType).Handle);
			}

			public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgs parameters)
			{
				JavaObject o = JavaVM.Get(((IJavaObject)self).Handle);
				JavaVM.Construct(o, members.JniPeerType.Class, constructorSignature, JavaVM.Read(parameters.Values, constructorSignature));
			}

			// A virtual call is virtual in Java only when the C# type is the bound type itself; from a C# subclass
			// (an override calling base) it runs the Java method of this class, as Java.Interop does.
			object Call(string encodedMember, IJavaPeerable self, JniArgs parameters, bool? isVirtual)
			{
				Split(encodedMember, out string name, out string signature);
				JavaObject o = JavaVM.Get(((IJavaObject)self).Handle);
				bool v = isVirtual ?? self.GetType() == members.ManagedPeerType;
				return JavaVM.Invoke(o, members.JniPeerType.Class, name, signature, JavaVM.Read(parameters.Values, signature), v);
			}

			public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgs parameters) => Call(encodedMember, self, parameters, null);
			public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgs parameters) => new JniObjectReference((IntPtr)Call(encodedMember, self, parameters, null));
			public bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgs parameters) => (bool)Call(encodedMember, self, parameters, null);

			public void InvokeNonvirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgs parameters) => Call(encodedMember, self, parameters, false);
			public JniObjectReference InvokeNonvirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgs parameters) => new JniObjectReference((IntPtr)Call(encodedMember, self, parameters, false));
			public bool InvokeNonvirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgs parameters) => (bool)Call(encodedMember, self, parameters, false);
			public int InvokeNonvirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgs parameters) => (int)Call(encodedMember, self, parameters, false);

			public void InvokeAbstractVoidMethod(string encodedMember, IJavaPeerable self, JniArgs parameters) => Call(encodedMember, self, parameters, true);
			public JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgs parameters) => new JniObjectReference((IntPtr)Call(encodedMember, self, parameters, true));
			public bool InvokeAbstractBooleanMethod(string encodedMember, IJavaPeerable self, JniArgs parameters) => (bool)Call(encodedMember, self, parameters, true);
		}

		public sealed unsafe class JniStaticMethods
		{
			readonly JniPeerMembers members;

			internal JniStaticMethods(JniPeerMembers members)
			{
				this.members = members;
			}

			object Call(string encodedMember, JniArgs parameters)
			{
				Split(encodedMember, out string name, out string signature);
				return JavaVM.InvokeStatic(members.JniPeerType.Class, name, signature, JavaVM.Read(parameters.Values, signature));
			}

			public void InvokeVoidMethod(string encodedMember, JniArgs parameters) => Call(encodedMember, parameters);
			public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgs parameters) => new JniObjectReference((IntPtr)Call(encodedMember, parameters));
		}
	}
}
