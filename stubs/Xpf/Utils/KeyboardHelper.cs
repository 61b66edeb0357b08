// Stand-in for the vendor WPF suite's keyboard helper (Xpf.Utils.KeyboardHelper): only the members src/ calls.
// The WPF keyboard (PresentationCore) is read in a separate method, so where that assembly is missing
// (Mono) no modifier key counts as pressed.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace DevExpress.Xpf.Utils {
	public static class KeyboardHelper {
		public static bool IsControlPressed { get { return (GetModifiers() & ModifierKeys.Control) != 0; } }
		public static bool IsShiftPressed { get { return (GetModifiers() & ModifierKeys.Shift) != 0; } }

		static ModifierKeys GetModifiers() {
			try {
				return ReadKeyboardModifiers();
			}
			catch(FileNotFoundException) {
				return ModifierKeys.None;
			}
			catch(TypeLoadException) {
				return ModifierKeys.None;
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		static ModifierKeys ReadKeyboardModifiers() {
			return Keyboard.Modifiers;
		}
	}
}
