/*
 * Base grid view for channel lists. The grid fills the control and gets a read-only, right-aligned
 * Ch column whose header comes from ChHeaderText. Cell values come through CellValueNeeded, which
 * asks ChInfo for the row's channel. The base ChInfo returns null, ChHeaderText returns empty and
 * the row count is zero, so derived views override them. On first load with no rows, columns are
 * sized to their headers, the row header width is halved and the row count is refreshed.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using ZalviVo.StaticMeter;

namespace MileNia
{
	#region ViewChBase

	public class ViewChBase : ViewGridBase
	{
		protected const string ColCh = "Ch";

        #region 멤버변수

		/// <summary>
		/// Read from the base constructor, so an override must not rely on its own class's
		/// constructor having run.
		/// </summary>
		protected virtual string ChHeaderText { get { return string.Empty; } }

		private	IContainer			components;
		
		protected ContextMenuStrip	menuAdd;
		private	ToolStripMenuItem	tsmiUse;
		private	ToolStripMenuItem	tsmiOn;
		private	ToolStripMenuItem	tsmiOff;

		#endregion

		#region Contructor / Destructor

		public ViewChBase()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Only this constructor docks the grid and adds the Ch column; the parameterless one
		/// builds the components alone.
		/// </summary>
		public ViewChBase(FormMain parent)
			: base(parent)
		{
			InitializeComponent();
			dataGridView.Dock				= DockStyle.Fill;

			DataGridViewTextBoxColumn	col	= new DataGridViewTextBoxColumn();
			col.Name						= ColCh;
			col.HeaderText					= ChHeaderText;
			col.ReadOnly					= true;
			col.DefaultCellStyle.Alignment	= DataGridViewContentAlignment.MiddleRight;
			col.DefaultCellStyle.BackColor	= System.Drawing.SystemColors.Control;
			dataGridView.Columns.Add(col);
		}

		#endregion

		#region Public Function

		public virtual void InvalidateGrid()
		{
			dataGridView.Invalidate();
		}

		public virtual void UpdateGridRowCount()
		{
			dataGridView.RowCount			= 0;
		}

		#endregion

		#region Protected Function

		protected virtual ChStatic ChInfo(int index)
		{
			return null;
		}

		protected override string CreateString(in string name, in object value)
		{
			// Values are shown through ToString, so value must not be null.
			return value.ToString();
		}

		protected override object CreateValue(in string name, in string text)
		{
			try
			{
				return text;
			}
			catch (Exception)
			{
			}
				
			return null;
		}

		protected override object CreateNullData(in string name)
		{
			return null;
		}

		protected override bool IsPopupMenuCell(int colIndex)
		{
			return false;
		}

		#endregion

		#region Event_Handler
		private void ViewChBase_Load(object sender, EventArgs e)
		{
			if(dataGridView.RowCount <= 0)
			{
				dataGridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.ColumnHeader);
				// E.g. a 40 px row header becomes 20.
				dataGridView.RowHeadersWidth	/= 2;
				UpdateGridRowCount();
			}
		}

		protected override void dataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			ChStatic	ch	= ChInfo(e.RowIndex);

			if(dataGridView.Columns[e.ColumnIndex].Name	== ColCh)
			{
				// Other columns get no value from this handler.
				e.Value		= ch.Ch;
			}
		}

		protected override void dataGridView_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
		{
			ChStatic	ch	= ChInfo(e.RowIndex);

			// use와 disuse를 선택하지 않을 때
			if (e.Value == null || e.Value == DBNull.Value)
			{
				// Empty input becomes CreateNullData's value, which is null in this base.
				e.Value		= CreateNullData(dataGridView.Columns[e.ColumnIndex].Name);
			}
		}

		protected override void dataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
		}

		protected override void ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			base.ToolStripMenuItem_Click(sender, e);
		}

		#endregion

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds a context menu with one Use entry; its On and Off items share
		/// ToolStripMenuItem_Click.
		/// </summary>
		private void InitializeComponent()
		{
            this.components		= new System.ComponentModel.Container();
			this.menuAdd		= new ContextMenuStrip(this.components);
			tsmiUse				= new ToolStripMenuItem();
			tsmiOn				= new ToolStripMenuItem();
			tsmiOff				= new ToolStripMenuItem();
			menuAdd.SuspendLayout();
			SuspendLayout();
			// 
			// menuAdd
			// 
			this.menuAdd.ImageScalingSize	= new System.Drawing.Size(24, 24);
			this.menuAdd.Items.AddRange(new ToolStripItem[] { tsmiUse });
			this.menuAdd.Name				= "cntxtMenu";
			this.menuAdd.Size				= new System.Drawing.Size(121, 36);
			// 
			// submenu
			// 
			tsmiUse.DropDownItems.AddRange(new ToolStripItem[] { tsmiOn, tsmiOff });
			tsmiUse.Name					= "tsmiUse";
			tsmiUse.Size					= new System.Drawing.Size(120, 32);
			tsmiUse.Text					= "使用";

			tsmiOn.Name						= "tsmiOn";
			tsmiOn.Size						= new System.Drawing.Size(270, 34);
			tsmiOn.Text						= "On";
			tsmiOn.Click					+= new EventHandler(ToolStripMenuItem_Click);

			tsmiOff.Name					= "tsmiOff";
			tsmiOff.Size					= new System.Drawing.Size(270, 34);
			tsmiOff.Text					= "Off";
			tsmiOff.Click					+= new EventHandler(ToolStripMenuItem_Click);
			// 
			// ViewChBase
			// 
			this.AutoScaleDimensions		= new System.Drawing.SizeF(10F, 18F);
			this.AutoScaleMode				= System.Windows.Forms.AutoScaleMode.Font;
			this.Name						= "ViewChBase";
			this.Size						= new System.Drawing.Size(791, 566);
			this.Load						+= new EventHandler(ViewChBase_Load);
            this.menuAdd.ResumeLayout(false);
			ResumeLayout(false);
		}
        #endregion
    }

	#endregion

} 
