/*
 * Computes the straight-line Euclidean distance between two MAUI points; for example, (0,0) and
 * (3,4) give 5.
 */
using System;

using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Extensions
{
   public static class PointExtension
   {
      public static double ShortestDistanceToOtherPoint(this Point firstPoint, Point secondPoint)
      {
         return Math.Sqrt(
             Math.Pow(firstPoint.X - secondPoint.X, 2) +
             Math.Pow(firstPoint.Y - secondPoint.Y, 2));
      }
   }
}
