using System;
using System.Collections.Generic;
using System.Linq;

using Android.Hardware.Camera2;
using Android.Util;
using Android.Views;
using Lantedor.Client;
using CameraUi = Lantedor.Mobile.UI.Components.Camera;

namespace Lantedor.Mobile.UI.Services.Camera
{
    /// <summary>
    /// Camera class  for using CameraApi2
    /// </summary>
    public static class CameraUtils
    {
        /// <summary>
        /// Largest gap allowed between the texture ratio and a choice's ratio for the choice to
        /// count as matching.
        /// </summary>
        private const float ASPECT_RATIO_TOLERANCE = 0.2f;
        
        //Choose the best existing height and width of the surface from the available options, preferring the aspect ratio closest to the texture's
        public static Android.Util.Size ChooseOptimalSize(Android.Util.Size[] choices, Android.Util.Size textureSize, int sensorOrientation)
        {
            // Every choice lands in exactly one list, so the final fallback is reached only for an
            // empty array, where indexing throws.
            var aspectRatioSameOrBigger = new List<(Android.Util.Size Size, float AspectRatioDiscrepancy)>();
            var smallerButRatioSame = new List<(Android.Util.Size Size, float AspectRatioDiscrepancy)>();
            var aspectRatioNotCorrect = new List<(Android.Util.Size Size, float AspectRatioDiscrepancy)>();

            float aspectRatio = (float) textureSize.Width / textureSize.Height;

            foreach (Android.Util.Size currentChoice in choices)
            {
                // When sensorOrientation is 1 or 3 the choice's sides are swapped, so its ratio is
                // taken as Height / Width.
                float aspectRatioCurrent = sensorOrientation == 1 || sensorOrientation == 3 ? (float)currentChoice.Height / currentChoice.Width : (float)currentChoice.Width / currentChoice.Height;

                // Compare current aspect ratio with texture aspect ratio
                float discrepancy = aspectRatio - aspectRatioCurrent;

                // Only a discrepancy from 0 up to 0.2 counts as matching. Example: texture
                // 1000x1000 gives 1.0; choice 1000x1200 at orientation 0 gives 0.833, a
                // discrepancy of 0.167, and neither side is smaller, so it goes to the first list.
                if (discrepancy >= 0 && discrepancy <= ASPECT_RATIO_TOLERANCE)
                {
                    if (currentChoice.Width < textureSize.Width || currentChoice.Height < textureSize.Height)
                    {
                        smallerButRatioSame.Add((currentChoice, discrepancy));
                    }
                    else
                    {
                        aspectRatioSameOrBigger.Add((currentChoice, discrepancy));
                    }
                }
                else
                {
                    // Has a different ratio that the texture ratio
                    aspectRatioNotCorrect.Add((currentChoice, discrepancy));
                }
            }

            // Pick the smallest of those with matching aspect ratio and the closest aspect ratio 
            if (aspectRatioSameOrBigger.Count > 0)
            {
                // Closest ratio wins, and among ties the smallest area, so no larger buffer than
                // needed is chosen.
                return aspectRatioSameOrBigger
                    .OrderBy(x => x.AspectRatioDiscrepancy)
                    .ThenBy(x => x.Size.Width * x.Size.Height)
                    .First().Size;
            }
            else if (smallerButRatioSame.Count > 0)
            {
                // Among ties the largest area wins here, to lose as little resolution as possible.
                return smallerButRatioSame
                    .OrderBy(x => x.AspectRatioDiscrepancy)
                    .ThenByDescending(x => x.Size.Width * x.Size.Height)
                    .First().Size;
            }
            else if (aspectRatioNotCorrect.Count > 0)
            {
                // Positive discrepancies beyond tolerance are preferred; if there are none, the
                // fallback is the smallest (most negative) discrepancy, largest area among ties.
                var choicesWithDifferentRatios = aspectRatioNotCorrect.Where(x => x.AspectRatioDiscrepancy > 0);
                var choice = aspectRatioNotCorrect
                    .OrderBy(x => x.AspectRatioDiscrepancy)
                    .ThenByDescending(x => x.Size.Width * x.Size.Height)
                    .First();

                // Pick the one with biggest size after the sizes with the best aspect ratio
                return choicesWithDifferentRatios
                    .OrderBy(x => x.AspectRatioDiscrepancy)
                    .ThenByDescending(x => x.Size.Width * x.Size.Height)
                    .DefaultIfEmpty(choice)
                    .First().Size;
            }

            // Couldn't find any suitable preview size, return the first available
            return choices[0];
        }


        /// <summary>
        /// Maps the preview buffer onto a view of the given size for the display rotation;
        /// Rotation0 returns the identity matrix.
        /// </summary>
        public static Android.Graphics.Matrix ComputeTransformMatrix(int viewWidth, int viewHeight, Android.Util.Size previewSize, SurfaceOrientation displayRotation)
        {
            Android.Graphics.Matrix matrix = new Android.Graphics.Matrix();
            Android.Graphics.RectF viewRect = new Android.Graphics.RectF(0, 0, viewWidth, viewHeight);
            // Width and height are swapped because in the 90 and 270 cases the buffer lies a
            // quarter turn against the view.
            Android.Graphics.RectF bufferRect = new Android.Graphics.RectF(0, 0, previewSize.Height, previewSize.Width);

            float centerX = viewRect.CenterX();
            float centerY = viewRect.CenterY();

            if (displayRotation == SurfaceOrientation.Rotation90 || displayRotation == SurfaceOrientation.Rotation270)
            {
                bufferRect.Offset(centerX - bufferRect.CenterX(), centerY - bufferRect.CenterY());
                matrix.SetRectToRect(viewRect, bufferRect, Android.Graphics.Matrix.ScaleToFit.Fill);
                // Taking the larger factor fills the view and crops the overflow. Example: view
                // 2000x1000, preview 1920x1080 gives max(0.926, 1.042) = 1.042.
                float scale = Math.Max((float)viewHeight / previewSize.Height, (float)viewWidth / previewSize.Width);
                matrix.PostScale(scale, scale, centerX, centerY);

                int offset = displayRotation == SurfaceOrientation.Rotation90 ? -1 : 1;
                // Rotation90 gives -90 degrees and Rotation270 gives 90.
                matrix.PostRotate(90 * offset, centerX, centerY);
            }
            else if (displayRotation == SurfaceOrientation.Rotation180)
            {
                matrix.PostRotate(180, centerX, centerY);
            }

            return matrix;
        }

        /// <summary>
        /// Any flash mode other than On or Auto maps to plain auto-exposure.
        /// </summary>
        public static ControlAEMode FlashModeToAeMode(CameraUi.CameraFlashMode flashMode) =>
            flashMode switch{ 
                CameraUi.CameraFlashMode.On => ControlAEMode.OnAlwaysFlash,
                CameraUi.CameraFlashMode.Auto => ControlAEMode.OnAutoFlash,
                _ => ControlAEMode.On
                };  

        /// <summary>
        /// Unknown values map to 0, the same as Rotation0.
        /// </summary>
        public static int SurfaceOrientationToInt(SurfaceOrientation orientation) => orientation switch { 
            SurfaceOrientation.Rotation90 => 90,
            SurfaceOrientation.Rotation180 => 180,
            SurfaceOrientation.Rotation270 => 270,
            _ => 0
            };
    }
}
