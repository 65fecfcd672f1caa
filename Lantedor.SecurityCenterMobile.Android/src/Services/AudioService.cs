using System;
using System.IO;
using Android.Media;
using Android.Net;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.SecurityCenterMobile.Android.Services
{
   sealed class AudioService : IAudioService
   {
      /// <summary>
      /// Serves an in-memory byte array to MediaPlayer, so no temporary file is needed.
      /// </summary>
      sealed class MemoryMediaDataSource : MediaDataSource
      {
         private readonly byte[] _raw;

         public override long Size
         {
            get
            {
               return _raw.Length;
            }
         }

         public MemoryMediaDataSource(byte[] raw)
         {
            _raw = raw;
         }

         public override int ReadAt(long position, byte[] buffer, int offset, int size)
         {
            if (position >= _raw.Length)
            {
               // Returning -1 signals end of stream to MediaPlayer.
               return -1;
            }

            if (position + size > _raw.Length)
            {
               // Trims the read to the bytes left. For example, with length 100, position 90 and
               // size 20, size becomes 10.
               size -= ((int) position + size) - _raw.Length;
            }

            Array.Copy(_raw, (int)position, buffer, offset, size);
            return size;
         }

         public override void Close()
         {
         }
      }

      private MediaPlayer _player;

      public void Init(string url)
      {
         global::Android.Net.Uri uri = global::Android.Net.Uri.Parse(url);
         // MediaPlayer.Create prepares the player synchronously. Each Init releases the previous
         // player before replacing it.
         _player?.Release();
         _player = MediaPlayer.Create(global::Android.App.Application.Context, uri);
         ReleaseOnCompletion(_player);
      }

      public void Init(byte[] raw)
      {
         var tempFile = new MemoryMediaDataSource(raw);
         _player?.Release();
         _player = new MediaPlayer();
         _player.SetDataSource(tempFile);
         _player.Prepare();
         ReleaseOnCompletion(_player);
      }

      /// <summary>
      /// Releases the player once its sound has played to the end, so the last player does not
      /// keep its native resources.
      /// </summary>
      private void ReleaseOnCompletion(MediaPlayer player)
      {
         if (player != null)
         {
            player.Completion += (sender, e) =>
            {
               player.Release();
               if (_player == player)
               {
                  _player = null;
               }
            };
         }
      }

      public void Play()
      {
         // Does nothing if Init was never called or the sound has played to the end. Create
         // returns null when it fails, so this also skips that case.
         _player?.Start();
      }
   }
}
