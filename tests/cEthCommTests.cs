/*
 * Tests cEthComm against a TcpListener on the local host at port 9100 that acts as the printer. A
 * sent command must arrive byte for byte, and after CloseSocket the same object must be able to
 * connect again. With no listener, both connecting and sending must return false and fill in the
 * message.
 */
using System.Net;
using System.Net.Sockets;
using EscPOSPrinter.EPSONTMPrinter;
using Xunit;

public class cEthCommTests
{
	[Fact]
	public void PrintsAndReconnects()
	{
		string sMessage = "";
		using TcpListener printer = new TcpListener(IPAddress.Loopback, 9100);
		printer.Start();
		cEthComm eth = new cEthComm();
		// The connection is already queued by the started listener, so accepting it afterwards
		// works.
		Assert.True(eth.InitSocket("127.0.0.1", ref sMessage), sMessage);
		using TcpClient accepted = printer.AcceptTcpClient();
		Assert.True(eth.SendCommand("\x1b@Hi\n", ref sMessage), sMessage);
		byte[] received = new byte[5];
		// Blocks until all five bytes arrive: ESC, @, H, i and newline.
		accepted.GetStream().ReadExactly(received);
		Assert.Equal("\x1b@Hi\n"u8.ToArray(), received);
		Assert.True(eth.CloseSocket());
		Assert.True(eth.InitSocket("127.0.0.1", ref sMessage), sMessage);
		eth.CloseSocket();
	}

	[Fact]
	public void ReportsNoPrinterAndNoConnection()
	{
		string sMessage = "";
		Assert.False(new cEthComm().InitSocket("127.0.0.1", ref sMessage));
		Assert.NotEqual("", sMessage);
		sMessage = "";
		Assert.False(new cEthComm().SendCommand("\x1b@", ref sMessage));
		Assert.NotEqual("", sMessage);
	}
}
