using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Video;

public static class AspectCalculator
{
    // This implementation guarantees that the video will fit in the container shape, but there will
    // be gaps either on the left and right or on the top and bottom. Use this method if you need to see the entire frame.
    public static Size AspectFit(double width, double height, double aspectRatio)
    {
        // Example: 1920 wide at ratio 16/9 gives 1080; if that exceeds the height, height drives
        // the width instead.
        double possibleH = width / aspectRatio;
        if (possibleH <= height)
        {
            return new Size(width, possibleH);
        }
        else
        {
            return new Size(height * aspectRatio, height);
        }
    }

    public static Size AspectFill(double width, double height, double aspectRatio)
    {
        var newDim = new Size(width, height);

        // Scales along the shorter side so the result covers the container; a zero ratio yields
        // zero height only in the landscape branch.
        if (width < height)
        {
            newDim.Width = height * aspectRatio;
        }
        else
        {
            newDim.Height = aspectRatio > 0 ? width / aspectRatio : 0;
        }

        return newDim;
    }
}
