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
         // MediaPlayer.Create prepares the player synchronously. Each Init replaces the previous
         // player without releasing it.
         _player = MediaPlayer.Create(global::Android.App.Application.Context, uri);
      }

      public void Init(byte[] raw)
      {
         var tempFile = new MemoryMediaDataSource(raw);
         _player = new MediaPlayer();
         _player.SetDataSource(tempFile);
         _player.Prepare();
      }

      public void Play()
      {
         // Does nothing if Init was never called. Create returns null when it fails, so this also
         // skips that case.
         _player?.Start();
      }
   }
}
