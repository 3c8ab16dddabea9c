/*
 * Sends ASCII-encoded command strings to a network printer over TCP port 9100. InitSocket builds a
 * new TcpClient and connects it, SendCommand takes the stream from the current client, writes and
 * flushes, and CloseSocket closes the client. Each method reports failure by returning false, and
 * the connect and send paths also put the exception message in the ref string. SendCommand needs
 * InitSocket to have connected first.
 */
using System;
using System.Net.Sockets;
using System.Text;
using Microsoft.VisualBasic.CompilerServices;
namespace EscPOSPrinter.EPSONTMPrinter
{
	/// <summary>
	/// Wraps a TcpClient to a network printer; InitSocket creates a fresh client, so a closed
	/// instance can connect again.
	/// </summary>
	public class cEthComm
	{
		public TcpClient clientSocket;
		public NetworkStream serverStream;
		public cEthComm()
		{
			this.clientSocket = new TcpClient();
		}

		public bool InitSocket(string sIPAddress_, ref string sMessage_)
		{
			bool result;
			try
			{
				// A new client is created on each call, so reconnecting after CloseSocket works.
				this.clientSocket = new TcpClient();
				this.clientSocket.Connect(sIPAddress_, 9100);
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				Exception ex = exception;
				sMessage_ = ex.Message;
				result = false;
				ProjectData.ClearProjectError();
				return result;
			}
			result = true;
			return result;
		}

		public bool CloseSocket()
		{
			bool result;
			try
			{
				// After this, SendCommand fails until InitSocket runs again.
				this.clientSocket.Close();
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				ProjectData.ClearProjectError();
				result = false;
				return result;
			}
			result = true;
			return result;
		}

		public bool SendCommand(string sCommand_, ref string sMessage_)
		{
			bool result;
			try
			{
				// The stream is fetched on every send, so after a reconnect the new client's
				// stream is used.
				this.serverStream = this.clientSocket.GetStream();
				// Encoding.ASCII turns characters outside 0–127 into '?'.
				byte[] bCommand = Encoding.ASCII.GetBytes(sCommand_);
				this.serverStream.Write(bCommand, 0, bCommand.Length);
				this.serverStream.Flush();
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				Exception ex = exception;
				sMessage_ = ex.Message;
				result = false;
				ProjectData.ClearProjectError();
				return result;
			}
			result = true;
			return result;
		}
	}
}
