/*
 * Bindable video statistics: image processing time, frame rate, resolution, bit rate and format.
 * Every property is backed by a private field and set through the Bindable base's SetProperty.
 */
using Lantedor.Media.Gateway.Client.Common;
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Interfaces.Services;

public sealed class VideoStats : Bindable
{
	private int _imageProcessingTime;

	public int ImageProcessingTime
	{
		get => _imageProcessingTime;
		set => SetProperty(ref _imageProcessingTime, value);
	}

	private int _frameRate;

	public int FrameRate
	{
		get => _frameRate;
		set => SetProperty(ref _frameRate, value);
	}

	private Resolution _resolution;

	public Resolution Resolution
	{
		get => _resolution;
		set => SetProperty(ref _resolution, value);
	}

	private double _bitRate;

	public double BitRate
	{
		get => _bitRate;
		set => SetProperty(ref _bitRate, value);
	}

	private string _format;

	public string Format
	{
		get => _format;
		set => SetProperty(ref _format, value);
	}
}
