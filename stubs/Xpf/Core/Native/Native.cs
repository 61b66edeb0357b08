// Stand-in for the vendor WPF suite's core native helpers (Xpf.Core.Native: PostponedAction, ImageHelper):
// only the members src/ calls. PostponedAction holds no WPF types; ImageHelper is UI-only and
// uses PresentationCore only inside its methods.
using System;
using System.IO;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DevExpress.Xpf.Core.Native {
	/// <summary>
	/// Runs an action at once, or keeps it while the postpone condition holds. Only the latest
	/// postponed action is kept; Perform runs it once the condition no longer holds.
	/// </summary>
	public class PostponedAction {
		readonly Func<bool> postpone;
		Action action;

		public PostponedAction(Func<bool> postpone) {
			if(postpone == null)
				throw new ArgumentNullException("postpone");
			this.postpone = postpone;
		}
		public void PerformPostpone(Action action) {
			if(action == null)
				throw new ArgumentNullException("action");
			if(postpone()) {
				this.action = action;
				return;
			}
			this.action = null;
			action();
		}
		public void Perform() {
			if(action == null || postpone())
				return;
			Action pending = action;
			action = null;
			pending();
		}
	}
	public static class ImageHelper {
		/// <summary>
		/// Loads an image embedded in the assembly under the given manifest resource name; null when
		/// the assembly has no such resource.
		/// </summary>
		public static ImageSource CreateImageFromEmbeddedResource(Assembly assembly, string resourceName) {
			if(assembly == null)
				throw new ArgumentNullException("assembly");
			using(Stream stream = assembly.GetManifestResourceStream(resourceName)) {
				return stream != null ? CreateImageSource(stream) : null;
			}
		}
		/// <summary>
		/// Converts a System.Drawing image to a frozen WPF image through PNG.
		/// </summary>
		public static ImageSource CreateImageSource(System.Drawing.Image image) {
			if(image == null)
				throw new ArgumentNullException("image");
			using(MemoryStream stream = new MemoryStream()) {
				image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
				stream.Position = 0;
				return CreateImageSource(stream);
			}
		}
		static ImageSource CreateImageSource(Stream stream) {
			BitmapImage bitmap = new BitmapImage();
			bitmap.BeginInit();
			bitmap.CacheOption = BitmapCacheOption.OnLoad;
			bitmap.StreamSource = stream;
			bitmap.EndInit();
			bitmap.Freeze();
			return bitmap;
		}
	}
}
