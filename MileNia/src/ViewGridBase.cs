/*
 * Wraps a virtual-mode DataGridView whose values derived classes supply and store through their
 * CellValueNeeded and CellValuePushed overrides. Text moves in and out of cells through
 * CreateString, CreateValue and CreateNullData, which derived classes must override because the
 * base versions throw. Copy and paste treat the bounding rectangle of the selected cells as
 * tab-separated rows. The context menu's Opening handler sets item states from the selection and
 * is also called by cut, copy and paste. Columns for which IsPopupMenuCell returns true show a
 * popup menu built from the context-menu entry named after the column instead of an editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using static ZalviVo.Function;

namespace MileNia {
	public partial class ViewGridBase : UserControl {

		/// <summary>
		/// Set only by the FormMain constructor; Emulater reads through it, so the parameterless
		/// constructor leaves both unusable.
		/// </summary>
		protected FormMain ParentSheet;

		protected EmulatBase Emulater {
			get { return ParentSheet.Emulater; }
		}

		public ViewGridBase() {
			InitializeComponent();
		}

		public ViewGridBase(FormMain parent) {
			InitializeComponent();

			//DoubleBuffered特性はtrueに設定することで、画面をちらつき無く表示することができます。
			typeof(DataGridView).GetProperty("DoubleBuffered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dataGridView, true, null);
			// In virtual mode the grid keeps no values of its own, so every Value read or write
			// below goes through the derived class's CellValueNeeded or CellValuePushed.
			dataGridView.VirtualMode = true;

			dataGridView.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
			ParentSheet = parent;
		}

		/// <summary>
		/// Turns a column's value into text; painting, copying and the editing control all use it,
		/// so they show the same text.
		/// </summary>
		protected virtual string CreateString(in string name, in object value) {
			throw ErrFunction(MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// Parses pasted text for a column; returning null makes DoPaste leave that cell unchanged.
		/// </summary>
		protected virtual object CreateValue(in string name, in string text) {
			throw ErrFunction(MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// Supplies the value that Delete, Cut and the Delete menu item write into a cleared cell.
		/// </summary>
		protected virtual object CreateNullData(in string name) {
			throw ErrFunction(MethodBase.GetCurrentMethod().Name);
		}
		/// <summary>
		/// Returning true for a column makes CellBeginEdit show a pick-list popup instead of an
		/// editor.
		/// </summary>
		protected virtual bool IsPopupMenuCell(int colIndex) {
			throw ErrFunction(MethodBase.GetCurrentMethod().Name);
		}

		protected void DoDelete() {
			foreach (DataGridViewCell cell in dataGridView.SelectedCells) {
				cell.Value = CreateNullData(cell.OwningColumn.Name);
			}

			// Commits the written values before the method returns.
			dataGridView.EndEdit();
		}

		protected void DoCopy() {
			DataGridViewSelectedCellCollection cells = dataGridView.SelectedCells;

			// Each array holds a min and max index, starting inverted so the first cell sets both.
			int[] resX = { int.MaxValue, int.MinValue };
			int[] resY = { int.MaxValue, int.MinValue };

			foreach (DataGridViewCell cell in cells) {
				resX[0] = Math.Min(resX[0], cell.ColumnIndex);
				resX[1] = Math.Max(resX[1], cell.ColumnIndex);
				resY[0] = Math.Min(resY[0], cell.RowIndex);
				resY[1] = Math.Max(resY[1], cell.RowIndex);
			}

			// Cells at (col 2,row 1) and (col 4,row 3) give a 3 by 3 block; unselected cells
			// inside it stay null and copy as empty fields.
			int colMax = resX[1] - resX[0] + 1;
			int rowMax = resY[1] - resY[0] + 1;

			var strCells = new string[rowMax, colMax];
			foreach (DataGridViewCell cell in cells) {
				int rowIndex = cell.RowIndex - resY[0];
				int colIndex = cell.ColumnIndex - resX[0];
				strCells[rowIndex, colIndex] = CreateString(cell.OwningColumn.Name, cell.Value);
			}

			string result = string.Empty;
			for (int y = 0; y < rowMax; y++) {
				for (int x = 0; x < colMax; x++) {
					if (!string.IsNullOrEmpty(strCells[y, x])) {
						result += strCells[y, x];
					}	
					result += "\t";
				}
				// Drops the row's trailing tab and ends the row with CRLF.
				result = result.Remove(result.Length - 1) + "\r\n";
			}
			// Removes the last CRLF. A single empty cell yields "\t", then "\r\n", then "", so the
			// clipboard is left untouched.
			result = result.Remove(result.Length - 2);                //remove linefeed

			if (!string.IsNullOrEmpty(result)) {
				Clipboard.SetText(result);
			}
		}

		public void DoPaste() {
			DataGridViewSelectedCellCollection cells = dataGridView.SelectedCells;

			int[] resX = { int.MaxValue, int.MinValue };
			int[] resY = { int.MaxValue, int.MinValue };

			foreach (DataGridViewCell cell in cells) {
				resX[0] = Math.Min(resX[0], cell.ColumnIndex);
				resX[1] = Math.Max(resX[1], cell.ColumnIndex);
				resY[0] = Math.Min(resY[0], cell.RowIndex);
				resY[1] = Math.Max(resY[1], cell.RowIndex);
			}

			// Columns grow to fit the widest clipboard row; shorter rows keep DBNull in the
			// missing fields, which the paste loop skips so those cells keep their values.
			DataTable pasteTable = new DataTable();
			// Splitting on '\n' and trimming '\r' accepts both CRLF and LF line endings; the one
			// '\n' that ends a spreadsheet's copy is dropped first, so it adds no empty row.
			string cbText = Clipboard.GetText();
			string[] cbRows = (cbText.EndsWith("\n") ? cbText.Remove(cbText.Length - 1) : cbText).Split('\n');
			for (int rowIndex = 0; rowIndex < cbRows.Length; rowIndex++) {
				string[] data = cbRows[rowIndex].Trim('\r').Split('\t');

				pasteTable.Rows.Add(pasteTable.NewRow());
				for (int x = 0; x < data.Length; x++) {
					while (pasteTable.Columns.Count <= x) {
						pasteTable.Columns.Add();
					}
					pasteTable.Rows[rowIndex][x] = data[x];
				}
			}

			// The clipboard block is pasted from the top-left selected cell and repeated while its
			// start stays inside the selection. Rows 5 to 7 with a two-row block fill rows 5 and
			// 6, then 7 and 8. Breaks stop at the grid's last row or column.
			for (int y = resY[0]; y <= resY[1];) {
				for (int rowIndex = 0; rowIndex < pasteTable.Rows.Count; rowIndex++, y++) {
					if (dataGridView.RowCount <= y) {
						break;
					}
					for (int x = resX[0]; x <= resX[1];) {
						for (int colIndex = 0; colIndex < pasteTable.Columns.Count; colIndex++, x++) {
							if (dataGridView.ColumnCount <= x) {
								break;
							}
							if (pasteTable.Rows[rowIndex][colIndex] != null && pasteTable.Rows[rowIndex][colIndex] != DBNull.Value) {
								object cellData = CreateValue(dataGridView.Columns[x].Name, (string)pasteTable.Rows[rowIndex][colIndex]);
								if (cellData != null) {
									dataGridView[x, y].Value = cellData;
								}
							}
						}
					}
				}
			}
		}

		private void ViewGridBase_Load(object sender, EventArgs e) {
		}

		protected virtual void dataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e) {
			//基底クラスで書かないことを明示
			throw ErrFunction(MethodBase.GetCurrentMethod().Name);
		}

		protected virtual void dataGridView_CellValuePushed(object sender, DataGridViewCellValueEventArgs e) {
			//基底クラスで書かないことを明示
			throw ErrFunction(MethodBase.GetCurrentMethod().Name);
		}

		protected virtual void dataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e) {
			// Header cells have negative indexes and keep default painting.
			if (e.ColumnIndex < 0 || e.RowIndex < 0) {
				return;
			}

			if (e.Value == null) {
				return;
			}

			string str = CreateString(dataGridView.Columns[e.ColumnIndex].Name, e.Value);

			// Custom drawing happens only when the formatted text differs from the value's
			// ToString; otherwise the grid paints normally.
			if (e.Value.ToString() != str) {
				//文字列化してから書き込めるようにする
				Brush brush = new SolidBrush(e.State.HasFlag(DataGridViewElementStates.Selected) ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor);
				e.Handled = true;
				// Paints background, border and selection but not the content, then draws the
				// formatted text over it.
				e.Paint(e.ClipBounds, e.PaintParts & ~DataGridViewPaintParts.ContentForeground);
				e.Graphics.DrawString(str, e.CellStyle.Font, brush, e.CellBounds, GetStringFormat(e.CellStyle.Alignment));
				brush.Dispose();
			}
		}

		protected virtual void dataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e) {
			if (!IsPopupMenuCell(e.ColumnIndex)) {
				return;
			}
			
			// Cancelling stops the in-place editor from opening.
			e.Cancel = true;
			string name = dataGridView.Columns[e.ColumnIndex].Name;

			Rectangle cellPos = dataGridView.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
			Point location = dataGridView.PointToScreen(new Point(cellPos.Right, cellPos.Top));

			ContextMenuStrip menu = new ContextMenuStrip();

			menu.Name = name;
			// The items come from the dropdown of the cntxtMenu entry whose Name equals the column
			// name; new instances are created so the originals stay in cntxtMenu. Each item's Tag
			// is the value it writes.
			foreach (ToolStripItem item in (cntxtMenu.Items[name] as ToolStripMenuItem).DropDownItems) {
				ToolStripItem menuitem = Activator.CreateInstance(item.GetType()) as ToolStripItem;
				menuitem.Name = item.Name;
				menuitem.Text = item.Text;
				menuitem.Tag = item.Tag;
				menuitem.Click += ToolStripMenuItem_Click;
				menu.Items.Add(menuitem);
			}

			// The menu is built anew for each edit, so it is disposed once closed and its click done.
			menu.Closed += (s, a) => BeginInvoke(new Action(menu.Dispose));
			menu.Show(location);
		}

		protected virtual void dataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e) {
			// Starts the editor with the same text the cell displays.
			e.Control.Text = CreateString(dataGridView.CurrentCell.OwningColumn.Name, dataGridView.CurrentCell.Value);
		}

		protected virtual void dataGridView_MouseDoubleClick(object sender, MouseEventArgs e) {
			if (dataGridView.HitTest(e.X, e.Y).Type != DataGridViewHitTestType.Cell) {
				return;
			}

			// Only a double-click on a cell, not a header or empty area, enters edit mode with its
			// text selected.
			dataGridView.BeginEdit(true);
		}

		protected virtual void dataGridView_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Delete) {
				DoDelete();
			}
		}

		protected virtual void dataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e) {
			e.Cancel = false;
		}

		protected virtual void dataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e) {

		}

		protected virtual void ToolStripMenuItem_Click(object sender, EventArgs e) {
			ToolStripItem item = sender as ToolStripItem;

			if (item.Tag == null) {
				return;
			}
			// Items in the popup are owned by the menu named after the column; items in
			// cntxtMenu's dropdown have their parent entry as OwnerItem. Either way the name
			// limits writes to selected cells of that column.
			string ColumnName = item.OwnerItem != null ? item.OwnerItem.Name : item.Owner.Name;
			foreach (DataGridViewCell cell in dataGridView.SelectedCells) {
				if (cell.OwningColumn.Name != ColumnName) {
					continue;
				}
				cell.Value = item.Tag;
			}

			dataGridView.EndEdit();
		}

		protected virtual void cntxtMenu_Opening(object sender, CancelEventArgs e) {
			// writeable means any selected cell is editable; colWriteable means two editable
			// selected cells share a column, which copying downward needs. Cells (col 1,row 0) and
			// (col 1,row 2), both editable, set both to true.
			bool writeable = false;
			bool colWriteable = false;
			for(int i =0; i < dataGridView.SelectedCells.Count; i++) {
				var cell = dataGridView.SelectedCells[i];
				if (!cell.ReadOnly) {
					for (int j = i + 1; j < dataGridView.SelectedCells.Count; j++) {
						var ncell = dataGridView.SelectedCells[j];
						if (!ncell.ReadOnly && cell.ColumnIndex == ncell.ColumnIndex) {
							colWriteable = true;
							break;
						}
					}
					writeable = true;
					if (colWriteable) {
						break;
					}
				}
			}

			tsmiDownCopy.Enabled = colWriteable;
			tsmiCut.Enabled = writeable;
			tsmiDelete.Enabled = writeable;
			tsmiPaste.Enabled = Clipboard.ContainsText();
		}

		private void tsmiDownCopy_Click(object sender, EventArgs e) {
			//列ごと
			var selCell = dataGridView.SelectedCells;
			// For each column, the selected cell with the lowest row index is the source, and its
			// value is written into every other selected cell of that column.
			for (int i =0; i < dataGridView.Columns.Count; i++) {
				DataGridViewCell cell = null;
				foreach (DataGridViewCell curCell in selCell) {
					if (curCell.ColumnIndex == i) {
						if (cell == null || (cell.RowIndex > curCell.RowIndex)) {
							cell = curCell;
						}
					}
				}
				
				if (cell != null) {
					//同じ列の要素をコピー
					foreach (DataGridViewCell curCell in selCell) {
						if (curCell.ColumnIndex == i && ReferenceEquals(curCell, cell) == false) {
							curCell.Value = cell.Value;
						}
					}
				}
			}
			dataGridView.EndEdit();
		}

		private void tsmiCut_Click(object sender, EventArgs e) {
			//書き込み禁止がある場合は無しにする。
			cntxtMenu_Opening(cntxtMenu, null);
			DoCopy();
			DoDelete();
		}

		private void tsmiCopy_Click(object sender, EventArgs e) {
			cntxtMenu_Opening(cntxtMenu, null);
			DoCopy();
		}

		private void tsmiPaste_Click(object sender, EventArgs e) {
			cntxtMenu_Opening(cntxtMenu, null);
			//貼り付け
			DoPaste();
		}

		private void tsmiDelete_Click(object sender, EventArgs e) {
			DoDelete();
		}

		private void ViewGridBase_VisibleChanged(object sender, EventArgs e) {
			if (Visible == false) {
				// Hiding commits any open edit so its value is pushed before the grid leaves view.
				dataGridView.EndEdit();
			}
		}
	}
}
