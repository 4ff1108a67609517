/*
 * Collects written bytes in a fixed-size array and hands them to the Flushing handler; nothing
 * written can be read back. Full buffers go out with last=false, and whatever remains goes out
 * once with last=true on Dispose. The handler gets index by reference and must lower it, usually
 * to zero, before later writes can find room.
 */
using System;
using System.IO;

namespace Dalronia {
	/// <summary>
	/// Буфферезированный поток вывода. Данные из этого потока нельзя получить.
	/// </summary>
	internal class BufferedCallbackStream : Stream {
		/// <summary>
		/// index arrives as the count of filled bytes, and the value the handler leaves there is
		/// where the next write continues.
		/// </summary>
		public delegate void BufferFlushHandler(byte[] buffer, ref int index, bool last, object state);
		public event BufferFlushHandler Flushing;
		private byte[] sourceBuffer;
		private int index;
		/// <summary>
		/// Counts every byte ever written and is never reduced by flushing; Length and Position
		/// both report it.
		/// </summary>
		private int length;
		internal object state;
		public BufferedCallbackStream(int size) {
			sourceBuffer = new byte[size];
		}
		protected override void Dispose(bool disposing) {
			if(Flushing != null) {
				// Sends the remainder with last=true; clearing Flushing makes a repeated Dispose
				// skip this step.
				Flushing(sourceBuffer, ref index, true, state);
				sourceBuffer = null;
				Flushing = null;
			}
			base.Dispose(disposing);
		}
		public override void Flush() {
			if(Flushing != null) {
				// A partly filled buffer stays put until it fills or the stream is disposed.
				if(index == sourceBuffer.Length) {
					Flushing(sourceBuffer, ref index, false, state);
				}
			} else {
				throw new InvalidOperationException();
			}
		}
		public override long Seek(long offset, SeekOrigin origin) {
			throw new InvalidOperationException();
		}
		public override void SetLength(long value) {
			throw new InvalidOperationException();
		}
		public override int Read(byte[] buffer, int offset, int count) {
			throw new InvalidOperationException();
		}
		public override void WriteByte(byte value) {
			if(index == sourceBuffer.Length) {
				Flush();
			}
			sourceBuffer[index++] = value;
			length++;
		}
		public override void Write(byte[] value, int startIndex, int count) {
			while(count > 0) {
				// Example: size 4, index 1, count 10, with a handler resetting index to 0, copies
				// 3, then 4, then 3 bytes, calling Flush after each of the first two.
				int len = Math.Min(count, sourceBuffer.Length - index);
				Buffer.BlockCopy(value, startIndex, sourceBuffer, index, len);
				startIndex += len;
				index += len;
				count -= len;
				length += len;
				if(index == sourceBuffer.Length) {
					Flush();
				}
			}
		}
		public override bool CanRead {
			get {
				return false;
			}
		}
		public override bool CanSeek {
			get {
				return false;
			}
		}
		public override bool CanWrite {
			get {
				return true;
			}
		}
		public override long Length {
			get {
				return length;
			}
		}
		public override long Position {
			get {
				return length;
			}
			set {
				if(length != value) {
					throw new InvalidOperationException();
				}
			}
		}
	}
}
