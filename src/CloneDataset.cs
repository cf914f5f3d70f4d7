/*
 * Builds a new in-memory table, on each call to Clonevalues, of the meter registers the Clone tab
 * copies. Each row holds a display name, a Modbus register number, a SpecialSend flag and a
 * TypeDef that says how the register is encoded. The shared Instance only provides access: it
 * holds no table, so each caller gets its own copy to change. Column_Index gives the four columns
 * by position, so it must keep the order in which the columns are added.
 */
using System;
using System.Data;

namespace FieldCal
{
    /// <summary>How a clone row's register is read and written.</summary>
    public enum TypeDef { mbfloat, mbint16, mbint32, mbstring6, mbstring20 }

    /// <summary>
    /// The registers the Clone tab copies. SpecialSend 1 is read-only; 2 is sent only with
    /// FactoryAlso.
    /// </summary>
    public class CloneDataset
    {
        /// <summary>
        /// Positions must match the order of the Columns.Add calls below: Name 0, MBReg 1,
        /// SpecialSend 2, DT 3. Reordering either one breaks code that indexes rows with this enum.
        /// </summary>
        public enum Column_Index { Name, MBReg, SpecialSend, DT }

        public static readonly CloneDataset Instance = new CloneDataset();

        public DataTable Clonevalues()
        {
            DataTable table = new DataTable("Clonevalues");
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("MBReg", typeof(Int16));
            table.Columns.Add("SpecialSend", typeof(Int16));
            table.Columns.Add("DT", typeof(TypeDef));
            // Ordinary rows leave SpecialSend as DBNull, so code reading that column must test for
            // DBNull before converting it to Int16.
            table.Rows.Add("Units", 1000, DBNull.Value, TypeDef.mbint16);
            table.Rows.Add("Pipe ID", 1256, DBNull.Value, TypeDef.mbfloat);
            table.Rows.Add("Flow 4mA", 805, DBNull.Value, TypeDef.mbfloat);
            table.Rows.Add("Flow 20mA", 807, DBNull.Value, TypeDef.mbfloat);
            table.Rows.Add("Temp 4mA", 815, DBNull.Value, TypeDef.mbfloat);
            table.Rows.Add("Temp 20mA", 817, DBNull.Value, TypeDef.mbfloat);
            table.Rows.Add("Location", 910, DBNull.Value, TypeDef.mbstring20);
            // Each 32-bit entry spans two 16-bit registers: Article uses 900-901 and Serial uses
            // 903-904, which leaves 902 free for Origin. Moving any of these addresses can make
            // two of them overlap.
            table.Rows.Add("Serial", 903, 1, TypeDef.mbint32);
            table.Rows.Add("Article", 900, 2, TypeDef.mbint32);
            table.Rows.Add("Origin", 902, 2, TypeDef.mbint16);
            table.Rows.Add("mA1 20mA", 820, 2, TypeDef.mbint16);
            table.Rows.Add("mA1 4mA", 821, 2, TypeDef.mbint16);
            table.Rows.Add("mA2 20mA", 822, 2, TypeDef.mbint16);
            table.Rows.Add("mA2 4mA", 823, 2, TypeDef.mbint16);
            return table;
        }
    }
}
