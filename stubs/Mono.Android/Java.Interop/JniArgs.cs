// Stand-in detail of Java.Interop: the argument pointer of JniPeerMembers calls, as a struct so that
// generated code outside an unsafe context may pass `null` (a JniArgumentValue* converts implicitly).
namespace Java.Interop
{
	public readonly unsafe struct JniArgs
	{
		internal readonly JniArgumentValue* Values;

		JniArgs(JniArgumentValue* values)
		{
			Values = values;
		}

		public static implicit operator JniArgs(JniArgumentValue* values) => new JniArgs(values);
	}
}
