/*
 * Holds an internal class whose Initialize method, instance constructor and static constructor all
 * have empty bodies and are kept from inlining.
 */
using System.Runtime.CompilerServices;

namespace ModuleSupport
{
	internal class ModuleInitializer
	{
		private static bool initialized;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Initialize()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ModuleInitializer()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static ModuleInitializer()
		{
		}
	}
}
