/*
 * Checks that the app's CropImage calls run the crop image activity and hand the saved picture's
 * path to the callback. A refused camera permission is expected to give the callback null instead.
 */
using System.IO;
using Xunit;

namespace Shared.Tests
{
    public class CropImageTests
    {
        [Fact]
        public void TakeAndSelectPictureGiveTheSavedPicturesPath()
        {
            App.Launch();
            string taken = null, selected = null;
            // The results are read right after these calls, so the callbacks are expected to run
            // before each call returns.
            CropImage.TakePicture(path => taken = path, "a.jpg");
            CropImage.SelectPicture(path => selected = path, "b.jpg");

            // Each saved file keeps the file name it was asked for.
            Assert.Equal(("a.jpg", "b.jpg"), (Path.GetFileName(taken), Path.GetFileName(selected)));
            Assert.True(File.Exists(taken) && File.Exists(selected));
        }

        [Fact]
        public void RefusedCameraPermissionGivesNull()
        {
            App.Launch();
            var packageManager = App.Context.PackageManager;
            packageManager.RevokeRuntimePermission(App.Context.PackageName, "android.permission.CAMERA");
            // This start value tells a callback that got null apart from a callback that never
            // ran.
            string taken = "not called";
            CropImage.TakePicture(path => taken = path, "c.jpg");
            // The permission is granted again before the assert, so a failure here cannot leave
            // the camera refused for later tests.
            packageManager.GrantRuntimePermission(App.Context.PackageName, "android.permission.CAMERA");

            Assert.Null(taken);
        }
    }
}
