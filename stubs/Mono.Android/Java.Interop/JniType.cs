// Stand-in for Java.Interop's JniType: a Java class of the in-process Java side.
namespace Java.Interop
{
	public sealed class JniType
	{
		internal JniType(JavaClass javaClass)
		{
			Class = javaClass;
		}

		internal JavaClass Class { get; }

		public string Name => Class.Name;

		public JniObjectReference PeerReference => new JniObjectReference(JavaVM.ClassHandle(Class));
	}
}
