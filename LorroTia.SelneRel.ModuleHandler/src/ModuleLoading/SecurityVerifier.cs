/*
 * Decides whether a type or assembly may be loaded by comparing its public key byte for byte with
 * the key of the assembly containing this class. The reference key is read once, when the lazily
 * created, thread-safe singleton is first used.
 */
using System;
using System.Reflection;
using System.Threading;

namespace LorroTia.SelneRel.ModuleHandler.ModuleLoading
{
	internal class SecurityVerifier
	{
		private static readonly Lazy<SecurityVerifier> LazyInstance = new Lazy<SecurityVerifier>(() => new SecurityVerifier(), LazyThreadSafetyMode.ExecutionAndPublication);
		private readonly byte[] referencePublicKey;

		public static SecurityVerifier Instance => LazyInstance.Value;

		private SecurityVerifier()
		{
			AssemblyName asmName = GetType().Assembly.GetName();
			referencePublicKey = asmName.GetPublicKey();
		}

		public bool CanTrustType(Type type)
		{
			if (type == null) throw new ArgumentNullException(nameof(type));

			AssemblyName asmName = type.Assembly.GetName();
			return CanTrustType(asmName);
		}

		public bool CanTrustType(AssemblyName assemblyName)
		{
			byte[] key = assemblyName.GetPublicKey();
			return new ReadOnlySpan<byte>(referencePublicKey).SequenceEqual(new ReadOnlySpan<byte>(key));
		}
	}
}
