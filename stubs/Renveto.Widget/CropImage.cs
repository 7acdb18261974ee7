// Stand-in for the maker's crop image activity (Com.Renveto.Widget.Cropimage). The camera and the gallery are the
// device: the picture they give is a blank placeholder, which the activity saves as the cropped picture.
using System.IO;
using Android.App;
using Android.OS;
using Android.Util;

namespace Com.Renveto.Widget.Cropimage
{
    public class RENVETOCropImageActivity : Activity
    {
        public static IOnCropImageeCallback MOnCropImageeCallback { get; set; }

        public interface IOnCropImageeCallback
        {
            void OnSaveCallback(string p0);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            int type = Intent.GetIntExtra("Type", 0);
            string path = Path.Combine(Environment.ExternalStorageDirectory.AbsolutePath, Intent.GetStringExtra("FileName"));
            Log.Debug("RENVETOCropImage", (type == 101 ? "camera" : "gallery") + " picture saved to " + path);
            File.WriteAllBytes(path, BlankPicture());
            MOnCropImageeCallback?.OnSaveCallback(path);
            Finish();
        }

        // A 1x1 white bitmap (BMP): 14-byte file header, 40-byte info header, one padded 24-bit row.
        static byte[] BlankPicture()
        {
            var bytes = new MemoryStream();
            var w = new BinaryWriter(bytes);
            w.Write((byte)'B'); w.Write((byte)'M'); w.Write(58); w.Write(0); w.Write(54);
            w.Write(40); w.Write(1); w.Write(1); w.Write((short)1); w.Write((short)24); w.Write(0); w.Write(4);
            w.Write(2835); w.Write(2835); w.Write(0); w.Write(0);
            w.Write(new byte[] { 255, 255, 255, 0 });
            return bytes.ToArray();
        }
    }
}
