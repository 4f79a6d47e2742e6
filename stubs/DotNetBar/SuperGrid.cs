// Stand-in for DevComponents DotNetBar SuperGrid (a vendor grid that no registry serves): a
// DataGridView whose first column is each row's tick box, with the panel, column, row and cell
// views that the program reads.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.SuperGrid
{
    public class SuperGridControl : DataGridView
    {
        public GridPanel PrimaryGrid { get; }

        public new event EventHandler<GridDataBindingCompleteEventArgs> DataBindingComplete;

        public event EventHandler<GridColumnEventArgs> ColumnResized;

        public new event EventHandler<GridCellClickEventArgs> CellClick;

        public SuperGridControl()
        {
            PrimaryGrid = new GridPanel(this);
            AllowUserToAddRows = false;
            Columns.Add(new DataGridViewCheckBoxColumn { Name = "Checked", HeaderText = "", Width = 30 });
            base.DataBindingComplete += (s, e) => DataBindingComplete?.Invoke(this, new GridDataBindingCompleteEventArgs(PrimaryGrid));
            base.CellClick += (s, e) =>
            {
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                    CellClick?.Invoke(this, new GridCellClickEventArgs(new GridCell(Rows[e.RowIndex].Cells[e.ColumnIndex])));
            };
            ColumnWidthChanged += (s, e) => ColumnResized?.Invoke(this, new GridColumnEventArgs(PrimaryGrid, new GridColumn(e.Column)));
        }
    }

    /// <summary>The grid's rows and columns: what it is bound to, its columns by name, its rows and cells (the tick box column left out).</summary>
    public class GridPanel
    {
        private readonly SuperGridControl grid;

        public GridPanel() : this(null)
        {
        }

        internal GridPanel(SuperGridControl grid)
        {
            this.grid = grid;
            Columns = new GridColumnCollection(grid);
        }

        /// <summary>
        /// DataMember is only stored here and never reaches the grid, unlike SuperGrid, where it
        /// picks the member of the data source that is bound.
        /// </summary>
        public string DataMember { get; set; }

        public object DataSource
        {
            get => grid.DataSource;
            set => grid.DataSource = value;
        }

        public GridColumnCollection Columns { get; }

        public GridRowCollection Rows => new GridRowCollection(grid);

        public GridCell GetCell(int row, int column)
        {
            return new GridCell(grid.Rows[row].Cells[column + 1]);
        }
    }

    public class GridColumnCollection
    {
        private readonly DataGridView grid;

        internal GridColumnCollection(DataGridView grid)
        {
            this.grid = grid;
        }

        public GridColumn this[string name] => new GridColumn(grid.Columns[name] ?? throw new ArgumentException(name));
    }

    public class GridColumn
    {
        private readonly DataGridViewColumn column;

        public GridColumn() : this(new DataGridViewTextBoxColumn())
        {
        }

        internal GridColumn(DataGridViewColumn column)
        {
            this.column = column;
        }

        public int DisplayIndex
        {
            get => column.DisplayIndex - 1;
            set => column.DisplayIndex = value + 1;
        }

        public bool IsOnScreen => column.Displayed;

        public Rectangle Bounds => column.DataGridView?.GetColumnDisplayRectangle(column.Index, false) ?? Rectangle.Empty;

        public int Width
        {
            get => column.Width;
            set => column.Width = value;
        }

        public string HeaderText
        {
            get => column.HeaderText;
            set => column.HeaderText = value;
        }

        public bool Visible
        {
            get => column.Visible;
            set => column.Visible = value;
        }
    }

    public class GridRowCollection
    {
        private readonly DataGridView grid;

        internal GridRowCollection(DataGridView grid)
        {
            this.grid = grid;
        }

        public object this[int index] => new GridRow(grid.Rows[index]);

        public int Count => grid.Rows.Count;
    }

    public class GridRow
    {
        private readonly DataGridViewRow row;

        internal GridRow(DataGridViewRow row)
        {
            this.row = row;
        }

        public bool Checked
        {
            get => Equals(row.Cells["Checked"].Value, true);
            set => row.Cells["Checked"].Value = value;
        }

        public int Index => row.Index;
    }

    public class GridCell
    {
        private readonly DataGridViewCell cell;

        internal GridCell(DataGridViewCell cell)
        {
            this.cell = cell;
        }

        public object Value
        {
            get => cell.Value;
            set => cell.Value = value;
        }

        public object Tag
        {
            get => cell.Tag;
            set => cell.Tag = value;
        }
    }

    public class GridCellClickEventArgs : EventArgs
    {
        public GridCellClickEventArgs(GridCell gridCell)
        {
            GridCell = gridCell;
        }

        public GridCell GridCell { get; }
    }

    public class GridColumnEventArgs : EventArgs
    {
        /// <summary>
        /// The panel and column are dropped here, unlike SuperGrid, where the event arguments
        /// expose them.
        /// </summary>
        public GridColumnEventArgs(GridPanel gridPanel, GridColumn gridColumn)
        {
        }
    }

    public class GridDataBindingCompleteEventArgs : EventArgs
    {
        public GridDataBindingCompleteEventArgs(GridPanel gridPanel)
        {
            GridPanel = gridPanel;
        }

        public GridPanel GridPanel { get; }
    }
}
