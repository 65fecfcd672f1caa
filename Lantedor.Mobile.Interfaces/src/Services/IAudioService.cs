/*
 * Audio contract with two Init overloads, from a URL or raw bytes, plus Play.
 */
namespace Lantedor.Mobile.Interfaces.Services;

public interface IAudioService
{
  void Init(string url);

  void Init(byte[] raw);

  void Play();
}
