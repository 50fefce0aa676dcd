/*
 * Reads and writes Visio ShapeSheet cells, mostly "User." rows, and finds the connections of a
 * connector shape on the current page. Every existence check goes through IsCellExists, which
 * turns any exception into false. The user-cell getter and setter both add the named row when it
 * is missing, so even a read can change the shape. Strings are stored as quoted formulas and have
 * their quotes stripped when read back. The Visio object fields are not serialized and are never
 * assigned here, so a subclass must set them; FindVisioConnector needs vsPage.
 */
using System;

using Microsoft.Office.Interop.Visio;
using Visio = Microsoft.Office.Interop.Visio;

namespace GalmeLix.BizPark.WFDesigner
{
    [Serializable()]
    public abstract class ShapeSheetHandler
    {
        [NonSerialized()]
        protected Application vsApplication = null;
        [NonSerialized()]
        protected Documents vsDocs = null;
        [NonSerialized()]
        protected Document vsDoc = null;
        [NonSerialized()]
        protected Page vsPage = null;
        [NonSerialized()]
        protected Window vsWindow = null;

        /// <summary>
        /// 自定义形状数据方法(不准备使用形状数据方式)
        /// </summary>
        /// <param name="shp"></param>
        /// <param name="cellName"></param>
        /// <param name="val"></param>
        public void UpdateUserCellString(IVShape shp, string cellName, string val)
        {
            if (!IsUserCellExists(shp, cellName))
            {
                // The row is created first so that the lookup below finds a cell to write into.
                shp.AddNamedRow(WFDesignConstants.VIS_CELL_USER, cellName, WFDesignConstants.VIS_TAG_DEFAULT);
            }

            Cell uCell = shp.get_Cells("User." + cellName);
            if (uCell == null)
                return;
            // The value becomes a string formula: val abc gives the formula "abc", which
            // GetUserCellString turns back into abc.
            uCell.FormulaU = "\"" + val + "\"";
        }
        /// <summary>
        /// 存在自定义形状数据方法
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="cellName"></param>
        /// <returns></returns>
        public bool IsUserCellExists(IVShape shape, string cellName)
        {
            return IsCellExists(shape, "User." + cellName);
        }
        /// <summary>
        /// 形状数据方式是否存在
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="cellName"></param>
        /// <returns></returns>
        public bool IsCellExists(IVShape shape, string cellName)
        {
            bool result = false;

            try
            {
                // A nonzero result means the cell exists; if the COM call throws, result stays
                // false.
                result = (shape.get_CellExistsU(cellName, 0) != 0);
            }
            catch (Exception)
            { }

            return result;
        }
        /// <summary>
        /// 从形状数据方式获取值
        /// </summary>
        /// <param name="shp"></param>
        /// <param name="cellName"></param>
        /// <returns></returns>
        public string GetUserCellString(IVShape shp, string cellName)
        {
            string res = string.Empty;
            if (!IsUserCellExists(shp, cellName))
            {
                // Reading a missing user cell creates it, and the method then returns the empty
                // string.
                shp.AddNamedRow(WFDesignConstants.VIS_CELL_USER, cellName, WFDesignConstants.VIS_TAG_DEFAULT);
                Visio.Cell uCell = shp.get_Cells("User." + cellName);
                if (uCell != null)
                {
                    // The new cell starts as an empty string formula, so later reads return "".
                    uCell.FormulaU = "\"\"";
                }
            }
            else
            {
                Visio.Cell uCell = shp.get_Cells("User." + cellName);
                if (uCell != null)
                {
                    // This is the formula text, not its evaluated value, so a cell holding a
                    // non-literal formula comes back as written.
                    res = uCell.FormulaU;
                    // Trim removes every leading and trailing quote character: "abc" gives abc.
                    res = res.Trim(new char[] { '\"' });
                }
            }

            return res;
        }
        /// <summary>
        /// 更新SHAPE CELL的值
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="cellName"></param>
        /// <param name="val"></param>
        public void UpdateCellValue(IVShape shape, string cellName, string val)
        {
            // A cell that does not exist is left alone and nothing is reported.
            if (IsCellExists(shape, cellName))
            {
                  Visio.Cell cell = shape.get_CellsU(cellName);
                  cell.FormulaU = val;
            }
        }
        /// <summary>
        /// 获取SHAPE的基础名称
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        public string GetShapeBaseName(Visio.Shape shape)
        {
            string nameU = string.Empty;
            if (shape != null)
            {
                nameU = shape.NameU;
                // NameU "Process.12" gives "Process"; a name with no dot is returned whole.
                nameU = nameU.Split(new char[] { '.' })[0];
            }

            return nameU;
        }
        /// <summary>
        /// 根据Shape，定位其对应的Connector(出自Visio自动,并非以ID为主键)
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="FromActivity"></param>
        /// <param name="ToActivity"></param>
        /// <returns></returns>
        public Visio.Connect FindVisioConnector(Visio.Shape shape, ref string FromActivity, ref string ToActivity)
        {
            Visio.Connect res = null;
            FromActivity = string.Empty;
            ToActivity = string.Empty;
            Connects connects = vsPage.Connects;
            foreach (Visio.Connect connect in connects)
            {
                // Connects are matched by NameU. If several match, the last one is returned, and
                // From/To keep the last glued begin and end sheets seen.
                if (connect.FromSheet.NameU == shape.NameU)
                {
                    res = connect;

                    if (connect.FromPart == (short)VisFromParts.visBegin)
                    {
                        FromActivity = connect.ToSheet.NameU;
                    }
                    else if (connect.FromPart == (short)VisFromParts.visEnd)
                    {
                        ToActivity = connect.ToSheet.NameU;
                    }
                }
            }
            // Null when the shape has no connects; FromActivity or ToActivity stays empty for an
            // end that is not glued.
            return res;
        }
    }
}
