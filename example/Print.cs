/*
 * Sends one line of text to a printer named on the command line and prints the result of each
 * call. A target starting with "/" or "COM" goes through a serial port and a network socket is
 * used otherwise. The serial path also sends a status request and reads back one status byte.
 * Every call shares sMessage with Report.
 */
#:project ../src/EscPOSPrinter.csproj
using System;
using EscPOSPrinter.EPSONTMPrinter;

// args[0] is the target and args[1] the text, so fewer than two arguments throws here. The text
// gets an ESC @ prefix and a trailing newline.
string sTarget = args[0], sText = "\x1b@" + args[1] + "\n", sMessage = "";
if (sTarget.StartsWith("/") || sTarget.StartsWith("COM"))
{
	cSerialComm serial = new cSerialComm();
	if (!Report("InitCommPort", serial.InitCommPort(sTarget, ref sMessage)))
		return;
	Report("SendCommand", serial.SendCommand(sText, ref sMessage));
	Report("SendCommand", serial.SendCommand("\x10\x04\x01", ref sMessage));
	byte bStatus = 0;
	Report("ReadOutBuffer", serial.ReadOutBuffer(ref bStatus, ref sMessage));
	Console.WriteLine($"status 0x{bStatus:X2} ({bStatus})");
	Report("CloseCommPort", serial.CloseCommPort());
}
else
{
	cEthComm eth = new cEthComm();
	if (!Report("InitSocket", eth.InitSocket(sTarget, ref sMessage)))
		return;
	Report("SendCommand", eth.SendCommand(sText, ref sMessage));
	Report("CloseSocket", eth.CloseSocket());
}

// Prints the error text only when bResult_ is false, then returns that value so callers can stop
// after a failed open.
bool Report(string sCall_, bool bResult_)
{
	Console.WriteLine($"{sCall_}: {bResult_} {(bResult_ ? "" : sMessage)}");
	return bResult_;
}
