// Stand-in for the i-captor flow meter, a device we don't have: a Modbus RTU slave (functions 3
// and 16) on the device end of a pseudo-terminal pair; FieldCal opens the other end. Its registers
// are plain memory seeded with a meter's identity, and a timer keeps the live ones going from the
// rig's flow (a number in a text file). Each write it takes is printed as "write <register> =
// <words in hex>". It also writes its two analog outputs' currents to <rig file>.mA1 and .mA2,
// where stubs/lj4-20 reads them.
//   mono icaptor.exe <device> <rig file> [modbus id, 42]
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Modbus_Poll_CS;

static class Icaptor
{
    static readonly ushort[] reg = new ushort[65536];
    static string rig;
    static float flow;
    static Timer live;   // held here so that the collector leaves it running

    static void Main(string[] args)
    {
        // one stream each way: Mono's FileStream writes back what it read when it turns to writing
        FileStream port = new FileStream(args[0], FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        FileStream answer = new FileStream(args[0], FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
        rig = args[1];
        byte id = args.Length > 2 ? byte.Parse(args[2]) : (byte)42;

        Set(950, modbus.Words("i-captor 4120.30", 16));
        Set(903, modbus.Words(8675309));
        Set(910, modbus.Words("Test rig", 20));
        Set(060, modbus.Words("C", 8));
        Set(070, modbus.Words("m/s", 8));
        Set(090, modbus.Words("in", 8));
        reg[1000] = 1;
        Set(1256, modbus.Words(2.0F));
        Set(805, modbus.Words(0.0F));
        Set(807, modbus.Words(3.0F));
        Set(815, modbus.Words(0.0F));
        Set(817, modbus.Words(100.0F));
        reg[820] = unchecked((ushort)-100);   // output trims, off until calibrated
        reg[821] = 15;
        reg[822] = unchecked((ushort)-100);
        reg[823] = 15;
        Set(4, modbus.Words(21.5F));
        Set(102, modbus.Words(31200));
        reg[115] = 11;
        live = new Timer(Live, null, 0, 250);
        Console.WriteLine("i-captor stand-in, id {0}, answering on {1}", id, args[0]);

        byte[] frame = new byte[300];
        while (true)
        {
            Fill(port, frame, 0, 2);
            int length = frame[1] == 3 ? 8 : frame[1] == 16 ? 9 + Fill(port, frame, 2, 5)[6] : 0;
            if (length == 0)
            {
                continue;   // not a request: resynchronise on the next bytes
            }
            Fill(port, frame, frame[1] == 3 ? 2 : 7, length - (frame[1] == 3 ? 2 : 7));
            if (frame[0] != id || modbus.Crc(frame, length - 2) != (frame[length - 2] | frame[length - 1] << 8))
            {
                continue;   // another meter's request, or garbled: stay silent
            }
            int first = frame[2] << 8 | frame[3], count = frame[4] << 8 | frame[5];
            byte[] reply;
            if (frame[1] == 3)
            {
                reply = new byte[3 + 2 * count];
                reply[2] = (byte)(2 * count);
                modbus.ToBytes(reg.Skip(first).Take(count).ToArray(), reply, 3);
            }
            else
            {
                ushort[] words = modbus.FromBytes(frame, 7, count);
                Set(first, words);
                Console.WriteLine("write {0} = {1}", first, string.Join(" ", words.Select(w => w.ToString("X4"))));
                reply = frame.Take(6).ToArray();
            }
            reply[0] = id;
            reply[1] = frame[1];
            reply = modbus.Frame(reply);
            answer.Write(reply, 0, reply.Length);
            answer.Flush();
        }
    }

    static byte[] Fill(Stream port, byte[] buffer, int offset, int count)
    {
        while (count > 0)
        {
            int got = 0;
            try
            {
                got = port.Read(buffer, offset, count);
            }
            catch (IOException)
            {
                // Mono throws here ("Invalid handle") rather than returning 0
            }
            if (got == 0)
            {
                Environment.Exit(0);   // the cable is gone
            }
            offset += got;
            count -= got;
        }
        return buffer;
    }

    static void Set(int first, ushort[] words)
    {
        words.CopyTo(reg, first);
    }

    static float Float(int first)
    {
        return modbus.ToFloat(reg, first);
    }

    /// <summary>
    /// An analog output's current: its source (or the value forced in its force register) across
    /// its 4-20 mA range, moved by its 4 mA trim (counts of 0.02 mA) and 20 mA trim (counts of
    /// -0.002 mA).
    /// </summary>
    static double Output(float source, int force, int range, int trims)
    {
        float value = Float(force) != 0 ? Float(force) : source;
        double f = Math.Max(0, Math.Min(1, (value - Float(range)) / (Float(range + 2) - Float(range))));
        return 4 + 16 * f + 0.02 * (short)reg[trims + 1] * (1 - f) - 0.002 * (short)reg[trims] * f;
    }

    static void Live(object state)
    {
        float read;
        if (float.TryParse(File.ReadAllText(rig).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out read))
        {
            flow = read;
        }
        reg[100]++;
        Set(6, modbus.Words(flow));
        Set(112, modbus.Words((int)(2000 + 10000 * flow)));
        Set(116, modbus.Words((int)(20000 + 1000 * flow)));
        double mA1 = Output(flow, 802, 805, 820), mA2 = Output(Float(4), 812, 815, 822);
        Set(800, modbus.Words((float)mA1));
        File.WriteAllText(rig + ".mA1", mA1.ToString("F3", CultureInfo.InvariantCulture) + "\n");
        File.WriteAllText(rig + ".mA2", mA2.ToString("F3", CultureInfo.InvariantCulture) + "\n");
    }
}
