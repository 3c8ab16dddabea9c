/*
 * Tests cSerialComm on a pseudo-terminal. cSerialComm opens the slave path while the test reads
 * and writes the master side as the printer. In the first test a command is sent and read on the
 * master, then a byte written back must come out of ReadOutBuffer. Closing must leave sSerialPort
 * closed. The second test checks that a bad path fails with a message, and that a read with
 * nothing written fails with a fixed message.
 */
using System.IO;
using System.Runtime.InteropServices;
using EscPOSPrinter.EPSONTMPrinter;
using Microsoft.Win32.SafeHandles;
using Xunit;

public class cSerialCommTests
{
	[DllImport("libc")] static extern int posix_openpt(int iFlags_);
	[DllImport("libc")] static extern int grantpt(int iFd_);
	[DllImport("libc")] static extern int unlockpt(int iFd_);
	[DllImport("libc")] static extern nint ptsname(int iFd_);

	// The returned stream plays the printer at sPath_.
	static FileStream OpenPrinter(out string sPath_)
	{
		int fd = posix_openpt(0x102);
		// grantpt and unlockpt must come before the slave side can be opened.
		grantpt(fd);
		unlockpt(fd);
		// ptsname points to a shared buffer, so it is copied into a string at once.
		sPath_ = Marshal.PtrToStringAnsi(ptsname(fd));
		// The handle is owned, so disposing the stream closes the master. A buffer size of 1 turns
		// off buffering, so WriteByte reaches the terminal at once.
		return new FileStream(new SafeFileHandle(fd, true), FileAccess.ReadWrite, 1);
	}

	[Fact]
	public void PrintsAndReadsStatus()
	{
		string sPath, sMessage = "";
		using FileStream printer = OpenPrinter(out sPath);
		cSerialComm serial = new cSerialComm();
		Assert.True(serial.InitCommPort(sPath, ref sMessage), sMessage);
		Assert.True(serial.SendCommand("\x1b@Hi\n", ref sMessage));
		byte[] received = new byte[5];
		printer.ReadExactly(received);
		Assert.Equal("\x1b@Hi\n"u8.ToArray(), received);
		// Goes to the slave as input, which ReadOutBuffer must return unchanged.
		printer.WriteByte(0x12);
		byte bStatus = 0;
		Assert.True(serial.ReadOutBuffer(ref bStatus, ref sMessage));
		Assert.Equal(0x12, bStatus);
		Assert.True(serial.CloseCommPort());
		Assert.False(serial.sSerialPort.IsOpen);
	}

	[Fact]
	public void ReportsMissingPortAndSilentPrinter()
	{
		string sPath, sMessage = "";
		using FileStream printer = OpenPrinter(out sPath);
		cSerialComm serial = new cSerialComm();
		Assert.False(serial.InitCommPort("/dev/no-such-port", ref sMessage));
		Assert.NotEqual("", sMessage);
		// The same object must still open a port after a failed attempt.
		Assert.True(serial.InitCommPort(sPath, ref sMessage));
		byte bStatus = 0;
		// Nothing was written on the master, so no byte arrives.
		Assert.False(serial.ReadOutBuffer(ref bStatus, ref sMessage));
		Assert.Equal("No response from printer", sMessage);
		serial.CloseCommPort();
	}
}
