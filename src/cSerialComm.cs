/*
 * Drives a printer over a serial port. InitCommPort closes any open port, applies fixed settings
 * (9600 baud, 8 data bits, no parity, one stop bit, DTR on) and opens it. SendCommand clears both
 * buffers and writes the string, and ReadOutBuffer reads one reply byte. Open and read failures
 * return false with a message in the ref string. CloseCommPort and SendCommand return true
 * whenever they return.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;
namespace EscPOSPrinter.EPSONTMPrinter
{
	public class cSerialComm
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never), AccessedThroughProperty("sSerialPort")]
		private SerialPort _sSerialPort;
		public cSerialComm()
		{
			this.sSerialPort = new SerialPort();
		}

		public virtual SerialPort sSerialPort
		{
			get
			{
				return this._sSerialPort;
			}
			// The setter is synchronized on the instance.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._sSerialPort = value;
			}
		}

		public bool InitCommPort(string sComPort_, ref string sMessage_)
		{
			try
			{
				// The port is closed first because SerialPort does not allow changing PortName
				// while open. Errors from this close are ignored.
				this.sSerialPort.Close();
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				ProjectData.ClearProjectError();
			}
			this.sSerialPort.PortName = sComPort_;
			this.sSerialPort.BaudRate = 9600;
			// ReadOutBuffer overrides this with 1000 ms on every call.
			this.sSerialPort.ReadTimeout = 2000;
			this.sSerialPort.DtrEnable = true;
			this.sSerialPort.DataBits = 8;
			this.sSerialPort.StopBits = StopBits.One;
			this.sSerialPort.Parity = Parity.None;
			bool result;
			try
			{
				this.sSerialPort.Open();
			}
			catch (Exception openException)
			{
				ProjectData.SetProjectError(openException);
				Exception ex = openException;
				sMessage_ = ex.Message;
				result = false;
				ProjectData.ClearProjectError();
				return result;
			}
			result = true;
			return result;
		}

		public bool CloseCommPort()
		{
			if (this.sSerialPort.IsOpen)
			{
				this.sSerialPort.Close();
			}
			return true;
		}

		public bool SendCommand(string sCommand_, ref string sMessage_)
		{
			// Stale input is dropped so that a following ReadOutBuffer sees only the reply to this
			// command.
			this.sSerialPort.DiscardInBuffer();
			this.sSerialPort.DiscardOutBuffer();
			this.sSerialPort.Write(sCommand_);
			return true;
		}

		public bool ReadOutBuffer(ref byte bResponse_, ref string sMessage_)
		{
			this.sSerialPort.ReadTimeout = 1000;
			bool result;
			try
			{
				// On a timeout, or if the checked cast rejects the value, the catch returns false
				// with a fixed message.
				bResponse_ = checked((byte)this.sSerialPort.ReadByte());
			}
			catch (Exception exception)
			{
				ProjectData.SetProjectError(exception);
				sMessage_ = "No response from printer";
				result = false;
				ProjectData.ClearProjectError();
				return result;
			}
			result = true;
			return result;
		}
	}
}
