/*
 * Launches the crop-image activity after asking the current BaseActivity for camera or image
 * permission, and returns the activity's string result through the caller's callback. Both entry
 * points store an OnCropImageeCallback in the activity class's static MOnCropImageeCallback before
 * starting it, so only the latest request's callback is kept. A denied permission calls the
 * callback with null at once. If Application.Activity is not a BaseActivity, nothing runs and the
 * callback is never called.
 */
using System;
using Android.Content;
using Com.Renveto.Widget.Cropimage;
using Java.Lang;
using static Com.Renveto.Widget.Cropimage.RENVETOCropImageActivity;
using Uri = Android.Net.Uri;
namespace Shared
{
    public static class CropImage
    {
        /// <summary>
        /// Sent as the "Type" extra to choose the camera source; TypePicture (102) chooses picking
        /// an existing picture.
        /// </summary>
        internal static readonly int TypeCamera = 101;

        internal static readonly int TypePicture = 102;

        public static void TakePicture(Action<string> callback, string fileName)
        {
            (Application.Activity as BaseActivity)?.SetCamera((bool obj) =>
            {
                if (obj)
                {
                    // Set before StartActivity so the callback is in place when the activity
                    // reports back; a second call replaces the pending one.
                    MOnCropImageeCallback = new OnCropImageeCallback(callback);
                    Intent mCropImage = new Intent(Application.Activity, typeof(RENVETOCropImageActivity));
                    mCropImage.PutExtra("Type", TypeCamera);
                    mCropImage.PutExtra("FileName", fileName);
                    Application.Activity?.StartActivity(mCropImage);
                }
                else
                {
                    // Denied permission reports null, so callers must treat null as "no image".
                    callback?.Invoke(null);
                }
            });

        }

        public static void SelectPicture(Action<string> callback, string fileName)
        {
            (Application.Activity as BaseActivity)?.SetImagePermission((bool obj) =>
            {
                if (obj)
                {
                    // Same shared static slot as TakePicture, so a camera and a picture request
                    // cannot be pending together.
                    MOnCropImageeCallback = new OnCropImageeCallback(callback);
                    Intent mCropImage = new Intent(Application.Activity, typeof(RENVETOCropImageActivity));
                    mCropImage.PutExtra("Type", TypePicture);
                    mCropImage.PutExtra("FileName", fileName);
                    Application.Activity?.StartActivity(mCropImage);
                }
                else
                {
                    callback?.Invoke(null);
                }
            });
               
        }

        public class OnCropImageeCallback : Java.Lang.Object,IOnCropImageeCallback
        {
            private Action<string> mAction;

            public OnCropImageeCallback(Action<string> action)
            {
                mAction = action;
            }

            /// <summary>
            /// Called from the Java side; p0 is passed to the managed delegate unchanged.
            /// </summary>
            public void OnSaveCallback(string p0)
            {
                mAction?.Invoke(p0);
            }
        }
    }
}
