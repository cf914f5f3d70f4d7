// Replacement for the Modbus_Poll_CS library, which no package registry serves: a Modbus RTU
// master over System.IO.Ports.SerialPort with only the members FieldCal calls (function 3 to
// read holding registers, function 16 to write them). The i-captor stand-in shares its framing
// and value encoding.
using System;
using System.IO;
using System.IO.Ports;
using System.Text;

namespace Modbus_Poll_CS
{
    public class modbus
    {
        /// <summary>How long a slave may take to answer, in ms; an absent id costs this much.</summary>
        internal const int AnswerTimeout = 100;

        private SerialPort sp = new SerialPort();

        public bool Open(string portName, int baudRate, int databits, Parity parity, StopBits stopBits)
        {
            Close();
            try
            {
                sp = new SerialPort(portName, baudRate, parity, databits, stopBits);
                sp.ReadTimeout = sp.WriteTimeout = AnswerTimeout;
                sp.Open();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Close()
        {
            try
            {
                sp.Close();
            }
            catch (IOException)
            {
                // the adapter is already gone
            }
        }

        public void ResetBaud(int baudRate)
        {
            sp.BaudRate = baudRate;
        }

        public short ReadI16(byte id, ushort register)
        {
            return (short)Read(id, register, 1)[0];
        }

        public int ReadI32(byte id, ushort register)
        {
            return ToI32(Read(id, register, 2), 0);
        }

        public float ReadFloat(byte id, ushort register)
        {
            return ToFloat(Read(id, register, 2), 0);
        }

        /// <summary>Reads length characters, two a register, up to the first NUL.</summary>
        public string ReadString(byte id, ushort register, int length)
        {
            return ToText(Read(id, register, (length + 1) / 2), length);
        }

        public bool WriteI16(byte id, ushort register, short value)
        {
            return Write(id, register, new ushort[] { (ushort)value });
        }

        public bool WriteI32(byte id, ushort register, int value)
        {
            return Write(id, register, Words(value));
        }

        public bool WriteFloat(byte id, ushort register, float value)
        {
            return Write(id, register, Words(value));
        }

        /// <summary>Writes length characters (the string's own length when 0), NUL-padded.</summary>
        public bool WriteString(byte id, ushort register, string value, int length)
        {
            return Write(id, register, Words(value, length == 0 ? value.Length : length));
        }

        private ushort[] Read(byte id, ushort register, int count)
        {
            byte[] reply = Transact(Frame(id, 3, (byte)(register >> 8), (byte)register, (byte)(count >> 8), (byte)count));
            if ((reply[1] & 0x80) != 0)
            {
                throw new Exception(string.Format("Modbus exception {0} reading {1} from {2}", reply[2], register, id));
            }
            return FromBytes(reply, 3, reply[2] / 2);
        }

        /// <summary>True when the slave echoes the write, false when it answers with an exception.</summary>
        private bool Write(byte id, ushort register, ushort[] words)
        {
            byte[] body = new byte[7 + words.Length * 2];
            body[0] = id;
            body[1] = 16;
            body[2] = (byte)(register >> 8);
            body[3] = (byte)register;
            body[5] = (byte)words.Length;
            body[6] = (byte)(words.Length * 2);
            ToBytes(words, body, 7);
            return (Transact(Frame(body))[1] & 0x80) == 0;
        }

        /// <summary>Sends a request and returns the checked reply, or throws "No Data" when none comes.</summary>
        private byte[] Transact(byte[] request)
        {
            if (!sp.IsOpen)
            {
                throw new InvalidOperationException("Port not open.");
            }
            try
            {
                sp.DiscardInBuffer();
                sp.Write(request, 0, request.Length);
                byte[] reply = new byte[256];
                Fill(reply, 0, 3);
                int length = (reply[1] & 0x80) != 0 ? 5 : reply[1] == 3 ? reply[2] + 5 : 8;
                Fill(reply, 3, length - 3);
                if (reply[0] != request[0] || Crc(reply, length - 2) != (reply[length - 2] | reply[length - 1] << 8))
                {
                    throw new Exception(string.Format("Bad reply from {0}", request[0]));
                }
                return reply;
            }
            catch (TimeoutException)
            {
                throw new Exception(string.Format("No Data from {0}", request[0]));
            }
            catch (IOException ex)
            {
                // the adapter was pulled: the port is unusable from here on
                Close();
                throw new InvalidOperationException("Port not open: " + ex.Message, ex);
            }
        }

        private void Fill(byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int got = sp.Read(buffer, offset, count);
                if (got == 0)
                {
                    throw new IOException("The port hung up.");
                }
                offset += got;
                count -= got;
            }
        }

        // ---- framing and encoding, shared with the i-captor stand-in ----

        /// <summary>CRC-16/MODBUS of the first length bytes.</summary>
        internal static ushort Crc(byte[] data, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1);
                }
            }
            return crc;
        }

        /// <summary>The body with its CRC appended, low byte first.</summary>
        internal static byte[] Frame(params byte[] body)
        {
            byte[] frame = new byte[body.Length + 2];
            body.CopyTo(frame, 0);
            ushort crc = Crc(body, body.Length);
            frame[body.Length] = (byte)crc;
            frame[body.Length + 1] = (byte)(crc >> 8);
            return frame;
        }

        internal static ushort[] FromBytes(byte[] data, int offset, int count)
        {
            ushort[] words = new ushort[count];
            for (int i = 0; i < count; i++)
            {
                words[i] = (ushort)(data[offset + 2 * i] << 8 | data[offset + 2 * i + 1]);
            }
            return words;
        }

        internal static void ToBytes(ushort[] words, byte[] data, int offset)
        {
            for (int i = 0; i < words.Length; i++)
            {
                data[offset + 2 * i] = (byte)(words[i] >> 8);
                data[offset + 2 * i + 1] = (byte)words[i];
            }
        }

        internal static ushort[] Words(int value)
        {
            return new ushort[] { (ushort)(value >> 16), (ushort)value };
        }

        internal static ushort[] Words(float value)
        {
            return Words(BitConverter.ToInt32(BitConverter.GetBytes(value), 0));
        }

        internal static ushort[] Words(string value, int length)
        {
            byte[] chars = new byte[(length + 1) / 2 * 2];
            Encoding.ASCII.GetBytes(value, 0, Math.Min(value.Length, length), chars, 0);
            return FromBytes(chars, 0, chars.Length / 2);
        }

        internal static int ToI32(ushort[] words, int index)
        {
            return words[index] << 16 | words[index + 1];
        }

        internal static float ToFloat(ushort[] words, int index)
        {
            return BitConverter.ToSingle(BitConverter.GetBytes(ToI32(words, index)), 0);
        }

        internal static string ToText(ushort[] words, int length)
        {
            byte[] chars = new byte[words.Length * 2];
            ToBytes(words, chars, 0);
            string text = Encoding.ASCII.GetString(chars, 0, Math.Min(length, chars.Length));
            int nul = text.IndexOf('\0');
            return nul < 0 ? text : text.Substring(0, nul);
        }
    }
}
