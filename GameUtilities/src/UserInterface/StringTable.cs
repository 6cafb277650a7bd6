using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Globalization;


namespace GameUtilities.UserInterface
{
    /// <summary>
    /// Cells are stored column-major: stringTable[column][row]. Row 0 and column 0 are headers
    /// drawn with HeaderFont. colorTable must stay the same shape as stringTable, so every insert
    /// and clear touches both.
    /// </summary>
    public class StringTable
    {
        const float defaultLayerDepth = 0.2f;
        const int defaultMargin = 20;

        Color defaultDataColor = Color.White;
        List<string>[] stringTable;
        List<Color>[] colorTable;
        int[] columnWidths;
        int rowHeight;
        float layerDepth = defaultLayerDepth;
        int innerMarginWidth = defaultMargin;
        int innerMarginHeight = 10;
        SpriteFont headerFont;
        SpriteFont dataFont;

        Vector2 position;

        /// <summary>
        /// Creates the desired number of columns as specifies by the 'columns' property
        /// </summary>
        /// <param name="columns"></param>
        public StringTable(int columns)
        {
            stringTable = new List<string>[columns];
            colorTable = new List<Color>[columns];
            for (int i = 0; i < stringTable.Length; i++)
            {
                stringTable[i] = new List<string>();
                colorTable[i] = new List<Color>();
            }

            // Widths stay zero until CalcCellDimensions runs, so positions computed earlier ignore
            // content size.
            columnWidths = new int[columns];
        }

        #region Accessor Methods
        public Rectangle ScreenRect
        {
            get {
                return new Rectangle((int)Position.X, (int)Position.Y, TableWidth, TableHeight);
            }
        }

        public int TableWidth
        {
            get {
                // Margin is added between columns only, as GetCellPosition places them; two columns
                // of 100 and 50 with margin 20 give 100+20+50 = 170.
                int tableWidth = 0;
                for (int i = 0; i < columnWidths.Length; i++)
                {
                    tableWidth += columnWidths[i] + (i > 0 ? InnerMarginWidth : 0);
                }
                return tableWidth;
            }
        }

        public int TableHeight
        {
            get {
                // With zero rows this yields -InnerMarginHeight, a negative height. Three rows of
                // height 24 with margin 10 give 72+20 = 92.
                return rowHeight * numberOfRows + InnerMarginHeight * (numberOfRows - 1);
            }
        }

        /// <summary>
        /// Returns the tallest column in the table as the table's number of rows.  Different sizes in rows per column
        /// results in an undefined result, so it's best to have even rows for all columns.
        /// </summary>
        private int numberOfRows
        {
            get
            {
                int largestRowCount = 0;
                foreach (List<string> column in stringTable)
                {
                    if (column.Count > largestRowCount)
                        largestRowCount = column.Count;
                }
                return largestRowCount;

            }
        }

        /// <summary>
        /// Defaults to defaultLayerDepth if not set
        /// </summary>
        public float LayerDepth
        {
            get { return layerDepth; }
            set { layerDepth = value; }
        }

        /// <summary>
        /// The default color used for data that is added to the table without a color of its own.
        /// </summary>
        public Color DataColor
        {
            get { return defaultDataColor; }
            set { defaultDataColor = value; }
        }

        /// <summary>
        /// The header font that is used on the horizontal or vertical headers, which are at row 0 or column 0, respectively.
        /// HeaderFont and DataFont must both be assigned.  The code does allow using a single font for both purposes.
        /// </summary>

        public SpriteFont HeaderFont
        {
            get { return headerFont; }
            set { headerFont = value;}
        }

        /// <summary>
        /// The font used for drawing any String data added to the table.  HeaderFont and DataFont must both be assigned.  
        /// The code does allow using a single font for both purposes.
        /// </summary>
        public SpriteFont DataFont
        {
            get { return dataFont; }
            set {
                dataFont = value;
                // A single assignment of DataFont covers both fonts when no header font was set; a
                // later HeaderFont assignment still overrides it.
                if (headerFont == null)
                    headerFont = value;
            }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Applied extra space between columns when The CalcCellDimensions method is called during initial setup.
        /// Defaults to 20 pixels.
        /// </summary>
        public int InnerMarginWidth
        {
            get { return innerMarginWidth; }
            set { innerMarginWidth = value; }
        }

        /// <summary>
        /// Applied extra space between rows when The CalcCellDimensions method is called during initial setup.
        /// Defaults to 10 pixels.
        /// </summary>
        public int InnerMarginHeight
        {
            get { return innerMarginHeight; }
            set { innerMarginHeight = value; }
        }


        #endregion


        /// <summary>
        /// Accesses the string stored at the location provided.
        /// </summary>
        /// <param name="column">The column that a String is stored in.</param>
        /// <param name="row">The row that a String is stored in.</param>
        /// <returns>The desired String.</returns>
        public string GetData(int column, int row)
        {
            // Throws ArgumentOutOfRangeException for rows beyond the column's count, and may
            // return null for padding cells.
            return stringTable[column][row];
        }

        /// <summary>
        /// Removes all data from the table.
        /// </summary>
        public void ClearAllData()
        {
            for (int i = 0; i < stringTable.Length; i++)
            {
                ClearColumn(i);
            }
        }

        /// <summary>
        /// Empties the column of the data.  The same affect is produced by clearing a row, just
        /// the column numbers and row numbers are reversed.
        /// </summary>
        /// <param name="column">The column to empty.</param>
        public void ClearColumn(int column)
        {
            ClearColumnHeader(column);
            ClearColumnBody(column);
        }

        /// <summary>
        /// Removes data from the column's header (row[0]) value.
        /// </summary>
        /// <param name="column">The column with the header to clear.</param>
        public void ClearColumnHeader(int column)
        {
            // Keeps the row so lower cells do not shift up; the header slot becomes null and is
            // skipped when drawing.
            if (stringTable[column].Count > 0)
            {
                stringTable[column][0] = null;
                colorTable[column][0] = defaultDataColor;
            }
        }

        /// <summary>
        /// Clears data in a column except for data assigned to string[0].
        /// </summary>
        /// <param name="column"></param>
        /// <remarks>
        /// The value at string[0] is found in both row and column operations.  ClearRowBody will interact
        /// with string[0] as row data.
        /// </remarks>
        public void ClearColumnBody(int column)
        {
            string header = null;
            Color headerColor = defaultDataColor;
            

            // Saves row 0 before clearing so the header survives; a null header is not restored,
            // which leaves the column empty.
            if (stringTable[column].Count > 0)
            {
                header = stringTable[column][0];
                headerColor = colorTable[column][0];
            }

            stringTable[column].Clear();
            colorTable[column].Clear();

            if (header != null)
            {
                stringTable[column].Add(header);
                colorTable[column].Add(headerColor);
            }

        }

        /// <summary>
        /// Starts adding data to a column at the provided point in the array.  Any open column slots below the starting point
        /// is filled with empty Strings.
        /// </summary>
        /// <param name="startRow">The first row Strings will be added to.</param>
        /// <param name="column">The column Strings will be added to</param>
        /// <param name="data">
        /// The Strings to add to the column.  They're placed in the rows as the same order has how they are listed
        /// when calling this method.</param>
        /// <remarks>
        /// This method provides a means to quickly add stats in a column beneath a header string, which is usually located
        /// at row[0].
        /// </remarks>
        public void AddColumnOfData(int startRow, int column, params string[] data)
        {
            int row = startRow;
            for (int i = 0; i < data.Length; i++)
            {
                // Cells are filled consecutively from startRow, so data overwrites any existing
                // cells in that range.
                AddData(row, column, data[i]);
                row++;
            }
        }

        /// <summary>
        /// Starts adding data to a column at the provided point in the array.  Any open column slots below the starting point
        /// is filled with empty Strings.
        /// </summary>
        /// <param name="startRow">The first row Strings will be added to.</param>
        /// <param name="column">The column Strings will be added to</param>
        /// <param name="data">
        /// The Strings to add to the column.  They're placed in the rows as the same order has how they are listed
        /// when calling this method.</param>
        /// <remarks>
        /// This method provides a means to quickly add stats in a column beneath a header string, which is usually located
        /// at row[0].
        /// </remarks>
        public void AddColumnOfData(int startRow, int column, params int[] data)
        {
            int row = startRow;
            for (int i = 0; i < data.Length; i++)
            {
                AddData(row, column, data[i]);
                row++;
            }
        }

        /// <summary>
        /// Adds a string to the data table at the specified location.
        /// </summary>
        /// <param name="row">The row to add the string to.</param>
        /// <param name="column">The column to add the string to.</param>
        /// <param name="data">The string to add.</param>
        /// <remarks>
        /// If neither [column][row-1] nor [column][row+1] have data, AddData will life
        /// the next string added until it has a neighbor to sit next to (prevents free-floating data that 
        /// will be mispositioned during draw and calcualte markings).
        /// </remarks>
        public void AddData(int row, int column, string data)
        {
            AddData(row, column, data, defaultDataColor);
        }

        /// <summary>
        /// Adds a string to the data table at the specified location with the color provided.
        /// </summary>
        /// <param name="row">The row to add the string to.</param>
        /// <param name="column">The column to add the string to.</param>
        /// <param name="data">The string to add.</param>
        /// <param name="color">The color to use when printing the string.</param>
        /// <remarks>
        /// If neither [column][row-1] nor [column][row+1] have data, AddData will life
        /// the next string added until it has a neighbor to sit next to (prevents free-floating data that 
        /// will be mispositioned during draw and calcualte markings).
        /// </remarks>
        public void AddData(int row, int column, string data, Color color)
        {
            // Gaps up to the requested row are padded with null cells (skipped by Draw and width
            // measuring) so list index equals row number. Padding takes this call's colour.
            while (row > stringTable[column].Count)
            {
                stringTable[column].Add(null);
                colorTable[column].Add(color);
            }
            
            //check to see if an entry already exists
            if (row < stringTable[column].Count)
            {
                stringTable[column][row] = data;
                colorTable[column][row] = color;
            }
            else
            {
                stringTable[column].Add(data);
                colorTable[column].Add(color);
            }
        }

        /// <summary>
        /// Adds an integer to the data table at the specified location.  The integer is converted to a string
        /// using the culture's current address, so it uses standard formatting.
        /// </summary>
        /// <param name="row">The row to add the string to.</param>
        /// <param name="column">The column to add the string to.</param>
        /// <param name="data">The integer to add.</param>
        /// <remarks>
        /// If neither [column][row-1] nor [column][row+1] have data, AddData will life
        /// the next string added until it has a neighbor to sit next to (prevents free-floating data that 
        /// will be mispositioned during draw and calcualte markings).
        /// </remarks>
        public void AddData(int row, int column, int data)
        {
            // Uses the current culture, so digits and separators vary with the player's locale.
            AddData(row, column,data.ToString(CultureInfo.CurrentCulture), defaultDataColor);
        }
        
        /// <summary>
        /// Adds an integer to the data table at the specified location with the color provided.  The integer is converted 
        /// to a string using the culture's current address, so it uses standard formatting.
        /// </summary>
        /// <param name="row">The row to add the string to.</param>
        /// <param name="column">The column to add the string to.</param>
        /// <param name="data">The integer to add.</param>
        /// <param name="color">The color to use when printing the string.</param>
        /// <remarks>
        /// If neither [column][row-1] nor [column][row+1] have data, AddData will life
        /// the next string added until it has a neighbor to sit next to (prevents free-floating data that 
        /// will be mispositioned during draw and calcualte markings).
        /// </remarks>
        public void AddData(int row, int column, int data, Color color)
        {
            AddData(row, column, data.ToString(CultureInfo.CurrentCulture), color);
        }

        /// <summary>
        /// Calculates the row height and column width by comparing the pixel size of the strings stored within.
        /// </summary>
        /// <remarks>
        /// Must be called after assigning all of the data to the table (this allows the users to enter data in
        /// random locations and not worry about proper ordering or column and row classifications.
        /// </remarks>
        public void CalcCellDimensions()
        {
            // One height serves every row: the larger line spacing of the two fonts. Both fonts
            // must be set or this throws.
            rowHeight = HeaderFont.LineSpacing;
            if (DataFont.LineSpacing > rowHeight)
                rowHeight = DataFont.LineSpacing;

            for (int i = 0; i < columnWidths.Length; i++)
            {
                columnWidths[i] = findColumnSize(i);
            }
        }

        /// <summary>
        /// Calculates and outputs the location of the row and columns markings so the developer can prepare
        /// markings after the table has been drawn.
        /// </summary>
        /// <param name="x">The column to determine the position of.</param>
        /// <param name="y">The row to determine the position of.</param>
        /// <returns>The screen location that the 'x,y' vector corresponds to in the table.</returns>
        /// <remarks>
        ///<para>Example: Since each column and row are a different width and height to correctly place itself, the coordinates
        ///Vector2(1,3) would be the screen locations of column 2, row 4.  Since indexing begins at zero, it is
        ///column and row 2 and 4 of the table.  The Vector2(0,0) location always corresponds to the first column
        ///and the first row.</para>
        ///<para>This method requires that CalcCellDimensions was called first so that the Strings contained within
        ///the table are sized as if they would be drawn.</para>
        /// </remarks>
        public Vector2 GetCellPosition(int x, int y)
        {
            Vector2 cellPosition = Position;

            for (int column = 0; column < x; column++)
            {
                // Column origins sum the preceding widths plus one margin each, so column 0 starts
                // exactly at Position.
                cellPosition.X += columnWidths[column] + InnerMarginWidth;
            }

            // Rows are uniform, so y=3 with height 24 and margin 10 sits 102 pixels down.
            cellPosition.Y += y * (rowHeight + InnerMarginHeight);

            return cellPosition;
        }

        /// <summary>
        /// Draws the stored Strings in the table, using the HeaderFont for the row[0] and column[0], and DataFont for
        /// the rest of the stored Strings.
        /// </summary>
        /// <param name="batch">The SpriteBatch used print the Strings.</param>
        public void Draw(SpriteBatch batch)
        {
            for (int column = 0; column < stringTable.Length; column++)
            {
                for(int row = 0; row < stringTable[column].Count; row++)
                {
                    //don't draw null strings
                    if(stringTable[column][row] == null)
                        continue;

                    // Header test matches chooseFont so drawn strings match the widths measured
                    // for them.
                    if(column == 0 || row ==0)
                        batch.DrawString(HeaderFont, stringTable[column][row], GetCellPosition(column, row),
                            colorTable[column][row], 0, Vector2.Zero, 1, SpriteEffects.None, LayerDepth);
                    else
                        batch.DrawString(DataFont, stringTable[column][row], GetCellPosition(column, row),
                            colorTable[column][row], 0, Vector2.Zero, 1, SpriteEffects.None, LayerDepth);
                }

            }
        }

        /// <summary>
        /// Determines the size of the column by measuring the longest string.
        /// </summary>
        /// <param name="column">The column to determine the width of.</param>
        /// <returns>The width of the column in pixels.</returns>
        private int findColumnSize(int column)
        {
            int columnWidth = 0;

            string currentString = null;

            for (int row = 0; row < stringTable[column].Count; row++)
            {
                currentString = stringTable[column][row];

                if (currentString != null)
                {
                    Vector2 textSize = chooseFont(column, row).MeasureString(currentString);

                    if (textSize.X > columnWidth)
                        columnWidth = (int)textSize.X; 
                }
            }

            return columnWidth;
        }

        private SpriteFont chooseFont(int column, int row)
        {
            // Matches the header rule in Draw.
            if (column == 0 || row == 0)
                return HeaderFont;

            return DataFont;
        }

        
    }
}
