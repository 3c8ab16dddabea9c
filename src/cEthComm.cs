using System;
using System.Net.Sockets;
using Microsoft.VisualBasic.CompilerServices;
namespace EscPOSPrinter.EPSONTMPrinter
{
	/// <summary>
	/// Wraps a TcpClient to a network printer; the client is created once here, so a closed
	/// instance cannot be reconnected.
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
				// Port 9100 is fixed; any connect failure returns false with the exception text in
				// sMessage_.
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
				// Close failures are swallowed and reported only as false.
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
			bool result = default(bool);
			return result;
		}
	}
}
