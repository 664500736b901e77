// Stand-in for Unity's WWW (fetched through the framework's HttpClient, file:// read from disk) and Ping.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<byte[]> download;

		public WWW(string url)
		{
			download = url.StartsWith("file://")
				? File.ReadAllBytesAsync(new Uri(url).LocalPath)
				: client.GetByteArrayAsync(url);
		}
		public bool isDone { get { return download.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }
		public string error
		{
			get { return download.IsFaulted ? download.Exception.GetBaseException().Message : (download.IsCanceled ? "canceled" : null); }
		}
		public byte[] bytes { get { return download.IsCompletedSuccessfully ? download.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		/// <summary>
		/// Unity decodes the image into pixels; here the texture only keeps the bytes and reads a
		/// PNG's width and height from its header.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(bytes); } }
	}

	public sealed class Ping
	{
		readonly Task<System.Net.NetworkInformation.PingReply> reply;
		public Ping(string address) { reply = new System.Net.NetworkInformation.Ping().SendPingAsync(address, 2000); }
		public bool isDone { get { return reply.IsCompleted; } }
		// the round trip in ms, -1 when it failed
		public int time
		{
			get
			{
				if (!reply.IsCompletedSuccessfully || reply.Result.Status != System.Net.NetworkInformation.IPStatus.Success) return -1;
				return (int)reply.Result.RoundtripTime;
			}
		}
	}
}
