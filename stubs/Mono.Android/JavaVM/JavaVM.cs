// Stand-in for the Java VM of an Android device: a small in-process "Java side" for the binding code.
//
// Public API (for Java class stand-ins such as stubs/GoogleMobileAds, and for tests):
//   JavaVM.Register(new JavaClass("com/x/Foo", "java/lang/Object", "com/x/Bar") {   // name, super, interfaces
//       ["<init>.(Ljava/lang/String;)V"] = (self, a) => { self["id"] = a[0]; return null; },
//       ["load.(Landroid/content/Context;)V"] = (self, a) => ...,   // a static method gets self == null
//   });                         merges into the class of that name if it was already met (e.g. as a placeholder)
//   Methods are keyed "name.sig". Arguments arrive as: Java objects -> JavaObject, java/lang/String -> string,
//   primitives boxed (bool, int, long, float, double). A result may be any of those, a Java.Lang.Object peer, or null.
//   JavaObject: Handle, Class, Peer (its C# object, if any), Value (string, boxed value, .NET collection), self["field"].
//   JavaVM.New("com/x/Foo", sig, args...)            creates an object and runs its "<init>.sig" ("()V" may be absent)
//   JavaVM.NewValue("java/util/ArrayList", list)     an object holding a .NET value (strings, boxes, collections)
//   JavaVM.CallMethod(target, "onAdLoaded", "()V", args...)   calls as Java would (virtually): a C# override or
//       interface implementation runs through the code's own [Register] connector (GetXxxHandler -> n_Xxx);
//       target: JavaObject, IntPtr handle or a Java.Lang.Object peer.
//   JavaVM.CallStatic("com/x/Foo", "m", "()V", args...);  JavaVM.Get(handle);  JavaVM.HandleOf(value)
//   JavaVM.Log: one line per call, "Java com/x/Foo.name(sig)" or "C# TypeName.name(sig)".
//   A call of a method that no class registers throws MissingMethodException naming class and method.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Android.Runtime;

namespace Java.Interop
{
	public delegate object JavaMethod(JavaObject self, object[] args);

	public sealed class JavaClass
	{
		public JavaClass(string name, string super = "java/lang/Object", params string[] interfaces)
		{
			Name = name;
			Super = name == "java/lang/Object" ? null : super;
			Interfaces = interfaces.ToList();
		}

		public string Name { get; }

		public string Super { get; set; }

		public List<string> Interfaces { get; set; }

		public Dictionary<string, JavaMethod> Methods { get; } = new Dictionary<string, JavaMethod>();

		public JavaMethod this[string nameAndSignature]
		{
			get => Methods.TryGetValue(nameAndSignature, out JavaMethod m) ? m : null;
			set => Methods[nameAndSignature] = value;
		}

		internal IntPtr Handle;

		public override string ToString() => Name;
	}

	public sealed class JavaObject
	{
		public IntPtr Handle { get; internal set; }

		public JavaClass Class { get; internal set; }

		public Java.Lang.Object Peer { get; internal set; }

		public object Value { get; set; }

		public bool Acw { get; internal set; }

		public Dictionary<string, object> Fields { get; } = new Dictionary<string, object>();

		public object this[string field]
		{
			get => Fields.TryGetValue(field, out object v) ? v : null;
			set => Fields[field] = value;
		}

		public override string ToString() => Class.Name + "@" + Handle;
	}

	public static class JavaVM
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly object Lock = new object();
		static readonly List<JavaObject> Objects = new List<JavaObject> { null };
		static readonly Dictionary<string, JavaClass> Classes = new Dictionary<string, JavaClass>();
		static readonly List<string> MethodIds = new List<string> { null };
		static readonly Dictionary<string, List<Type>> Types = new Dictionary<string, List<Type>>();
		static readonly HashSet<Assembly> Scanned = new HashSet<Assembly>();
		static readonly Dictionary<string, Delegate> Targets = new Dictionary<string, Delegate>();

		public static readonly List<string> Log = new List<string>();

		public static JavaClass Register(JavaClass javaClass)
		{
			lock (Lock)
			{
				if (!Classes.TryGetValue(javaClass.Name, out JavaClass old))
					return Classes[javaClass.Name] = javaClass;
				old.Super = javaClass.Super;
				old.Interfaces = javaClass.Interfaces;
				foreach (KeyValuePair<string, JavaMethod> m in javaClass.Methods)
					old.Methods[m.Key] = m.Value;
				return old;
			}
		}

		public static JavaClass FindClass(string name)
		{
			lock (Lock)
			{
				if (!Classes.TryGetValue(name, out JavaClass c))
					Classes[name] = c = new JavaClass(name);
				return c;
			}
		}

		public static JavaObject Get(IntPtr handle)
		{
			lock (Lock)
			{
				if ((long)handle <= 0 || (long)handle >= Objects.Count)
					throw new ArgumentException("Not a Java handle: " + handle);
				return Objects[(int)handle];
			}
		}

		public static JavaObject New(string className, string signature = "()V", params object[] args)
		{
			JavaObject o = Allocate(FindClass(className), null, false);
			Construct(o, o.Class, signature, ToRaw(ParameterTypes(signature), args));
			return o;
		}

		public static JavaObject NewValue(string className, object value) => Allocate(FindClass(className), value, false);

		public static IntPtr HandleOf(object value)
		{
			switch (value)
			{
				case null: return IntPtr.Zero;
				case JavaObject o: return o.Handle;
				case IJavaObject p: return p.Handle;
				case string s: return NewValue("java/lang/String", s).Handle;
				case IntPtr h: return h;
				default: throw new ArgumentException("Not a Java object: " + value.GetType());
			}
		}

		public static object CallMethod(object target, string name, string signature, params object[] args)
		{
			JavaObject o = Get(HandleOf(target));
			object raw = Invoke(o, o.Class, name, signature, ToRaw(ParameterTypes(signature), args), true);
			return ToJava(ReturnType(signature), raw);
		}

		public static object CallStatic(string className, string name, string signature, params object[] args)
		{
			return ToJava(ReturnType(signature), InvokeStatic(FindClass(className), name, signature, ToRaw(ParameterTypes(signature), args)));
		}

		// Runtime internals used by JNIEnv, JniPeerMembers and Java.Lang.Object.

		internal static JavaObject Allocate(JavaClass javaClass, object value, bool acw)
		{
			lock (Lock)
			{
				JavaObject o = new JavaObject { Class = javaClass, Value = value, Acw = acw, Handle = (IntPtr)Objects.Count };
				Objects.Add(o);
				return o;
			}
		}

		internal static IntPtr NewAcw(Type type)
		{
			string name = null;
			for (Type t = type; name == null && t != null; t = t.BaseType)
				name = t.GetCustomAttribute<RegisterAttribute>(false)?.Name;
			return Allocate(FindClass(name ?? "java/lang/Object"), null, true).Handle;
		}

		internal static IntPtr ClassHandle(JavaClass javaClass)
		{
			lock (Lock)
			{
				if (javaClass.Handle == IntPtr.Zero)
					javaClass.Handle = Allocate(FindClass("java/lang/Class"), javaClass, false).Handle;
				return javaClass.Handle;
			}
		}

		internal static IntPtr MethodId(string name, string signature)
		{
			lock (Lock)
			{
				string key = name + "." + signature;
				int i = MethodIds.IndexOf(key);
				if (i < 0)
				{
					i = MethodIds.Count;
					MethodIds.Add(key);
				}
				return (IntPtr)i;
			}
		}

		internal static unsafe object CallJni(IntPtr handle, IntPtr methodId, void* args)
		{
			string key;
			lock (Lock)
				key = MethodIds[(int)methodId];
			int dot = key.IndexOf(".(");
			JavaObject o = Get(handle);
			return Invoke(o, o.Class, key.Substring(0, dot), key.Substring(dot + 1), Read(args, key.Substring(dot + 1)), true);
		}

		internal static void Construct(JavaObject self, JavaClass start, string signature, object[] raw)
		{
			if (Find(start, "<init>." + signature, out JavaClass owner, out JavaMethod m))
				RunJava(owner, m, self, "<init>", signature, raw);
			else if (signature != "()V")
				throw new MissingMethodException("Java constructor " + start.Name + ".<init>" + signature + " is not registered");
		}

		internal static object Invoke(JavaObject self, JavaClass start, string name, string signature, object[] raw, bool isVirtual)
		{
			if (isVirtual && self.Acw && self.Peer != null)
			{
				Delegate target = Target(self.Peer.GetType(), name, signature);
				if (target != null)
					return CallManaged(target, self, name, signature, raw);
			}
			JavaClass c = isVirtual ? self.Class : start;
			if (!Find(c, name + "." + signature, out JavaClass owner, out JavaMethod m))
				throw new MissingMethodException("Java method " + c.Name + "." + name + signature + " is not registered");
			return RunJava(owner, m, self, name, signature, raw);
		}

		internal static object InvokeStatic(JavaClass javaClass, string name, string signature, object[] raw)
		{
			if (!Find(javaClass, name + "." + signature, out JavaClass owner, out JavaMethod m))
				throw new MissingMethodException("Java static method " + javaClass.Name + "." + name + signature + " is not registered");
			return RunJava(owner, m, null, name, signature, raw);
		}

		internal static bool IsInstanceOf(JavaObject o, JavaClass javaClass)
		{
			if (Ancestry(o.Class).Contains(javaClass))
				return true;
			return o.Peer != null && TypesOf(javaClass.Name).Any(t => t.IsInstanceOfType(o.Peer));
		}

		internal static object GetPeer(IntPtr handle, Type type)
		{
			if (handle == IntPtr.Zero)
				return null;
			JavaObject o = Get(handle);
			if (o.Peer != null && type.IsInstanceOfType(o.Peer))
				return o.Peer;
			if (type == typeof(string))
				return o.Value as string;
			Type wrapper = Ancestry(o.Class).SelectMany(c => TypesOf(c.Name)).Select(Concrete).FirstOrDefault(t => t != null && type.IsAssignableFrom(t)) ?? Concrete(type);
			if (wrapper == null)
				throw new InvalidCastException("No managed type to wrap " + o.Class.Name + " as " + type);
			try
			{
				return Activator.CreateInstance(wrapper, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { handle, JniHandleOwnership.DoNotTransfer }, null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		internal static object ToManaged(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
				return value;
			if (value is JavaObject o)
				return GetPeer(o.Handle, type);
			if (value is IntPtr h)
				return GetPeer(h, type);
			return Convert.ChangeType(value, type);
		}

		internal static void AddType(string name, Type type)
		{
			lock (Lock)
			{
				if (!Types.TryGetValue(name, out List<Type> list))
					Types[name] = list = new List<Type>();
				if (!list.Contains(type))
					list.Add(type);
			}
		}

		static List<Type> TypesOf(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				lock (Lock)
					if (!Scanned.Add(a))
						continue;
				if (a != typeof(JavaVM).Assembly && !a.GetReferencedAssemblies().Any(r => r.Name == "Mono.Android"))
					continue;
				Type[] types;
				try
				{
					types = a.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types.Where(t => t != null).ToArray();
				}
				foreach (Type t in types)
				{
					RegisterAttribute r = t.GetCustomAttribute<RegisterAttribute>(false);
					if (r != null)
						AddType(r.Name, t);
				}
			}
			lock (Lock)
				return Types.TryGetValue(name, out List<Type> list) ? list.ToList() : new List<Type>();
		}

		static Type Concrete(Type type)
		{
			if (!type.IsInterface && !type.IsAbstract)
				return type;
			string connector = type.IsInterface ? type.GetCustomAttribute<RegisterAttribute>(false)?.Connector : null;
			return ResolveType(string.IsNullOrEmpty(connector) ? type.FullName + "Invoker" : connector, type.Assembly);
		}

		static Type ResolveType(string name, Assembly near)
		{
			name = name.Split(',')[0].Trim().Replace('/', '+');
			return near.GetType(name) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
		}

		static List<JavaClass> Ancestry(JavaClass javaClass)
		{
			List<JavaClass> list = new List<JavaClass>();
			for (JavaClass c = javaClass; c != null && !list.Contains(c); c = c.Super == null ? null : FindClass(c.Super))
				list.Add(c);
			for (int i = 0; i < list.Count; i++)
				foreach (string n in list[i].Interfaces)
					if (!list.Contains(FindClass(n)))
						list.Add(FindClass(n));
			return list;
		}

		static bool Find(JavaClass start, string key, out JavaClass owner, out JavaMethod method)
		{
			foreach (JavaClass c in Ancestry(start))
				if (c.Methods.TryGetValue(key, out method))
				{
					owner = c;
					return true;
				}
			owner = null;
			method = null;
			return false;
		}

		static object RunJava(JavaClass owner, JavaMethod method, JavaObject self, string name, string signature, object[] raw)
		{
			lock (Lock)
				Log.Add("Java " + owner.Name + "." + name + signature);
			List<char> types = ParameterTypes(signature);
			object[] args = new object[raw.Length];
			for (int i = 0; i < raw.Length; i++)
				args[i] = ToJava(types[i], raw[i]);
			return ToRaw(ReturnType(signature), method(self, args));
		}

		// The C# side of a virtual Java call on an object made by C#: a non-binding override of a [Register]ed
		// member of its class chain, else a [Register]ed method of an implemented interface; null means Java runs it.
		static Delegate Target(Type type, string name, string signature)
		{
			string key = type.AssemblyQualifiedName + " " + name + signature;
			lock (Lock)
				if (Targets.TryGetValue(key, out Delegate known))
					return known;
			Delegate found = FindTarget(type, name, signature);
			lock (Lock)
				Targets[key] = found;
			return found;
		}

		static Delegate FindTarget(Type type, string name, string signature)
		{
			for (Type t = type; t != null && t != typeof(Java.Lang.Object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Declared))
				{
					RegisterAttribute r = m.GetCustomAttribute<RegisterAttribute>(false);
					if (r == null || r.Name != name || r.Signature != signature || string.IsNullOrEmpty(r.Connector))
						continue;
					Type implementer = MostDerived(type, m).DeclaringType;
					return implementer.GetCustomAttribute<RegisterAttribute>(false)?.DoNotGenerateAcw == true ? null : Handler(t, r.Connector);
				}
			foreach (Type i in type.GetInterfaces())
				foreach (MethodInfo m in i.GetMethods())
				{
					RegisterAttribute r = m.GetCustomAttribute<RegisterAttribute>(false);
					if (r != null && r.Name == name && r.Signature == signature && !string.IsNullOrEmpty(r.Connector))
						return Handler(i, r.Connector);
				}
			return null;
		}

		static MethodInfo MostDerived(Type type, MethodInfo method)
		{
			MethodInfo b = method.GetBaseDefinition();
			for (Type t = type; t != method.DeclaringType; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Declared))
				{
					MethodInfo mb = m.GetBaseDefinition();
					if (mb.MetadataToken == b.MetadataToken && mb.Module == b.Module)
						return m;
				}
			return method;
		}

		static Delegate Handler(Type owner, string connector)
		{
			string[] parts = connector.Split(new[] { ':' }, 2);
			Type type = parts.Length > 1 ? ResolveType(parts[1], owner.Assembly) : owner;
			MethodInfo getter = type?.GetMethod(parts[0], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (getter == null)
				throw new MissingMethodException("Connector " + connector + " of " + owner + " does not resolve");
			return (Delegate)getter.Invoke(null, null);
		}

		static object CallManaged(Delegate target, JavaObject self, string name, string signature, object[] raw)
		{
			lock (Lock)
				Log.Add("C# " + self.Peer.GetType().Name + "." + name + signature);
			ParameterInfo[] ps = target.GetType().GetMethod("Invoke").GetParameters();
			object[] args = new object[raw.Length + 2];
			args[0] = IntPtr.Zero;
			args[1] = self.Handle;
			for (int i = 0; i < raw.Length; i++)
				args[i + 2] = raw[i] is IntPtr || ps[i + 2].ParameterType.IsInstanceOfType(raw[i]) ? raw[i] : Convert.ChangeType(raw[i], ps[i + 2].ParameterType);
			try
			{
				return target.DynamicInvoke(args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		// Signatures and values: "raw" values are what JNI passes (IntPtr handles, primitives).

		internal static List<char> ParameterTypes(string signature)
		{
			List<char> types = new List<char>();
			for (int i = 1; signature[i] != ')'; i++)
			{
				char c = signature[i];
				while (signature[i] == '[')
					i++;
				if (signature[i] == 'L')
					i = signature.IndexOf(';', i);
				types.Add(c == '[' ? 'L' : c);
			}
			return types;
		}

		static char ReturnType(string signature)
		{
			char c = signature[signature.IndexOf(')') + 1];
			return c == '[' ? 'L' : c;
		}

		internal static unsafe object[] Read(void* args, string signature)
		{
			List<char> types = ParameterTypes(signature);
			if (args == null && types.Count > 0)
				throw new ArgumentNullException(nameof(args), "No arguments given for " + signature);
			object[] raw = new object[types.Count];
			for (int i = 0; i < raw.Length; i++)
			{
				byte* p = (byte*)args + 8 * i;
				raw[i] = types[i] switch
				{
					'Z' => *p != 0,
					'B' => (int)*(sbyte*)p,
					'C' => (int)*(char*)p,
					'S' => (int)*(short*)p,
					'I' => *(int*)p,
					'J' => *(long*)p,
					'F' => *(float*)p,
					'D' => *(double*)p,
					_ => *(IntPtr*)p,
				};
			}
			return raw;
		}

		static object ToJava(char type, object raw)
		{
			if (type == 'V')
				return null;
			if (type != 'L')
				return raw;
			IntPtr h = (IntPtr)raw;
			if (h == IntPtr.Zero)
				return null;
			JavaObject o = Get(h);
			return o.Class.Name == "java/lang/String" ? o.Value : o;
		}

		static object[] ToRaw(List<char> types, object[] args)
		{
			if (args.Length != types.Count)
				throw new ArgumentException("Expected " + types.Count + " arguments, got " + args.Length);
			return args.Select((a, i) => ToRaw(types[i], a)).ToArray();
		}

		static object ToRaw(char type, object value)
		{
			switch (type)
			{
				case 'V': return null;
				case 'L': return HandleOf(value);
				case 'Z': return Convert.ToBoolean(value);
				case 'J': return Convert.ToInt64(value);
				case 'F': return Convert.ToSingle(value);
				case 'D': return Convert.ToDouble(value);
				default: return Convert.ToInt32(value);
			}
		}
	}
}
