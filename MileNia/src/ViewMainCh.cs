/*
 * Specializes the channel grid view for main channels by inserting switch box, sensor, network ID
 * and direct columns right after the channel column, and by adding matching popup submenus. Each
 * grid row maps by index to an entry of Emulater.Param.MainChs. CellValueNeeded reads ChMain
 * fields into cells, and CellValuePushed writes edited values back onto the same object, replacing
 * null input with per-column defaults from CreateNullData. CreateString, CreateValue and
 * CreateNullData handle these four columns and pass any other column name to the base class.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ZalviVo;
using ZalviVo.StaticMeter;
using StaticMeter = ZalviVo.StaticMeter;

namespace MileNia
{
	public class ViewMainCh : ViewChBase
	{
		// メインCH固有項目
		private const string ColBoxType    = "tsmiBoxType";
		/// <summary>
		/// Each name is both a grid column name and a popup menu item name, so
		/// cntxtMenu.Items[name] and dataGridView.Columns[name] find matching entries; ColNetId has
		/// no menu item.
		/// </summary>
		private const string ColSensorS    = "tsmiSensorS";
		private const string ColNetId      = "RenreniaNetID";
		private const string ColDirect     = "tsmiDirect";

		/// <summary> CH情報表示列見出し </summary>
		protected override string ChHeaderText { get => Properties.Resources.StrMainCh; }

		/// <summary>
		/// Builds only the designer controls; the extra menu items and grid columns are added only
		/// by the FormMain constructor.
		/// </summary>
		public ViewMainCh()
		{
			InitializeComponent();
		}
		public ViewMainCh(FormMain parent)
			: base(parent)
		{
			InitializeComponent();

			// 先頭位置に各ポップアップメニューを作成する
			int colIndex = 0;
			// Inserting an item into cntxtMenu takes it out of menuAdd2, so index 0 is always the
			// next item to move; BoxType, SensorS and Direct end up at positions 0, 1 and 2 of
			// cntxtMenu.
			while( menuAdd2.Items.Count > 0 ) {
				cntxtMenu.Items.Insert( colIndex ++ , menuAdd2.Items[0] );
			}

			// スイッチボックス
			ToolStripMenuItem tsmi = (ToolStripMenuItem)cntxtMenu.Items[ColBoxType];
			System.Array vals      = System.Enum.GetValues(typeof(StaticMeter.SwitchBox));
			// Starts at 1, so the first value returned by GetValues gets no submenu item.
			for( int iCnt = 1 ; iCnt < vals.Length ; iCnt ++ ) {
				StaticMeter.SwitchBox type = (StaticMeter.SwitchBox)vals.GetValue( iCnt );
				ToolStripMenuItem mi = new ToolStripMenuItem( CreateString( ColBoxType , type ) );
				// The item name is "tsmi" plus the enum member name, and Tag carries the enum
				// value itself so the clicked item holds its value.
				mi.Name     = "tsmi" + System.Enum.GetName( typeof( StaticMeter.SwitchBox ) , type );
				mi.Tag      = type;
				mi.Click   += this.ToolStripMenuItem_Click;
				tsmi.DropDownItems.Add(mi);
			}

			/// 外部センサー
			tsmi      = (ToolStripMenuItem)cntxtMenu.Items[ColSensorS];
			vals      = System.Enum.GetValues( typeof( StaticMeter.StaticSensor ) );
			// Same pattern as the switch box loop: the first sensor value is skipped.
			for( int iCnt = 1 ; iCnt < vals.Length ; iCnt ++ ) {
				StaticMeter.StaticSensor sensor = (StaticMeter.StaticSensor)vals.GetValue( iCnt );
				ToolStripMenuItem mi = new ToolStripMenuItem( CreateString( ColSensorS , sensor ) );
				mi.Name     = "tsmi" + System.Enum.GetName( typeof( StaticMeter.StaticSensor ) , sensor );
				mi.Tag      = sensor;
				mi.Click   += this.ToolStripMenuItem_Click;
				tsmi.DropDownItems.Add(mi);
			}

			/// ダイレクト
			tsmi      = (ToolStripMenuItem)cntxtMenu.Items[ColDirect];
			// Reuses the Array variable so the same GetValue loop handles bools; it starts at 0
			// because both values are offered, named tsmiDirectTrue and tsmiDirectFalse.
			vals      = new bool[]{ true , false };
			for( int iCnt = 0 ; iCnt <  vals.Length ; iCnt ++ ) {
				bool direct = (bool)vals.GetValue( iCnt );
				ToolStripMenuItem mi = new ToolStripMenuItem( CreateString( ColDirect , direct ) );
				mi.Name     = $"{ColDirect}{direct}";
				mi.Tag      = direct;
				mi.Click   += this.ToolStripMenuItem_Click;
				tsmi.DropDownItems.Add(mi);
			}

			//--------------------------------------------------
			// データグリッド
			//--------------------------------------------------
			colIndex = dataGridView.Columns[ColCh].Index;
			// New columns go directly after the channel column, and each insert moves colIndex on,
			// giving the order box type, sensor, net ID, direct.
			colIndex ++;
			// スイッチボックス
			DataGridViewTextBoxColumn colBoxType = new DataGridViewTextBoxColumn();
			colBoxType.Name                                  = ColBoxType;
			colBoxType.HeaderText                            = Properties.Resources.StrSwitchBox;
			colBoxType.ValueType                             = typeof(StaticMeter.SwitchBox);
			colBoxType.DefaultCellStyle.Alignment            = DataGridViewContentAlignment.MiddleCenter;
			dataGridView.Columns.Insert( colIndex , colBoxType );
			colIndex ++;
			// センサー
			DataGridViewTextBoxColumn colSensorS                = new DataGridViewTextBoxColumn();
			colSensorS.Name                                     = ColSensorS;
			colSensorS.HeaderText                               = Properties.Resources.StrSensor;
			colSensorS.ValueType                                = typeof(StaticMeter.StaticSensor);
			colSensorS.DefaultCellStyle.Alignment               = DataGridViewContentAlignment.MiddleCenter;
			dataGridView.Columns.Insert( colIndex , colSensorS );
			colIndex ++;
			// RenreniaNetID
			DataGridViewTextBoxColumn colSerial                 = new DataGridViewTextBoxColumn();
			colSerial.Name                                      = ColNetId;
			colSerial.HeaderText                                = Properties.Resources.StrSerialNo;
			// Holds the raw int; CreateString turns it into text.
			colSerial.ValueType                                 = typeof( System.Int32 );
			colSerial.DefaultCellStyle.Alignment                = DataGridViewContentAlignment.MiddleCenter;
			dataGridView.Columns.Insert( colIndex , colSerial );
			colIndex ++;
			// ダイレクト
			DataGridViewCheckBoxColumn colDirect = new DataGridViewCheckBoxColumn();
			colDirect.Name                                      = ColDirect;
			colDirect.HeaderText                                = Properties.Resources.StrDirect;
			colDirect.ValueType                                 = typeof( System.Boolean );
			dataGridView.Columns.Insert( colIndex , colDirect );
		}

		/// <summary> データグリッド データ行数更新 </summary>
		public override void UpdateGridRowCount()
		{
			// The range is inclusive: for example, MinMainCh 1 and MaxMainCh 8 give 8 rows.
			dataGridView.RowCount = (Emulater.MaxMainCh - Emulater.MinMainCh) + 1;
		}

		/// <summary> 初期化した情報を取得 </summary>
		/// <param name="index">インデックス(-0オリジン)</param>
		/// <returns>メインCH情報</returns>
		protected override ChStatic ChInfo( int index )
		{
			// The grid row index is used directly as the MainChs index, with no MinMainCh offset.
			return Emulater.Param.MainChs[index];
		}

		/// <summary> 文字変換 </summary>
		/// <param name="name">項目名</param>
		/// <param name="value">値</param>
		/// <returns>変換された文字列</returns>
		protected override string CreateString( in string name , in object value )
		{
			// Stays empty when no case sets it, for example for an invalid net ID.
			string ret = string.Empty;
			switch( name ) {
			case ColBoxType  :
			case ColSensorS  :
				// Requires the value to be an enum; the text comes from
				// CommonAttribute.GetStringValue.
				ret = CommonAttribute.GetStringValue((System.Enum)value);
				break;
			case ColNetId    :
				// When Function.IsValid rejects the ID, the text stays empty; valid IDs are
				// zero-padded to seven digits, so 1234 becomes "0001234".
				if( ! Function.IsValid((int)value)) {break;}
				ret = ((int)value).ToString("D7");
				break;
			default          : ret = base.CreateString( name , value ); break;
			}
			return ret;
		}

		/// <summary> 文字変換 </summary>
		/// <param name="name">項目名</param>
		/// <param name="text">文字列</param>
		/// <returns>変換した値</returns>
		protected override object CreateValue( in string name , in string text )
		{
			// Any exception from parsing, including one from the base class, is swallowed and null
			// is returned instead.
			try
			{
				switch( name ) {
				case ColBoxType  :  return Function.StringToEnum( text , typeof(StaticMeter.SwitchBox) );
				case ColSensorS  :  return Function.StringToEnum( text , typeof(StaticMeter.StaticSensor) );
				// int.Parse throws on non-numeric or out-of-range text, which the catch below
				// turns into null.
				case ColNetId    :  return int.Parse( text );
				case ColDirect   :  return bool.Parse( text );
				default          :  return base.CreateValue( name , text );
				}
			} catch( System.Exception ) {}
			return null;
		}

		/// <summary> 空データ作成 </summary>
		/// <param name="name">項目名</param>
		/// <returns>初期化した値</returns>
		protected override object CreateNullData( in string name )
		{
			switch( name ) {
			// Empty values are yobi0 for both enums, int.MaxValue for the net ID and false for
			// direct.
			case ColBoxType : return StaticMeter.SwitchBox.yobi0;
			case ColSensorS : return StaticMeter.StaticSensor.yobi0;
			case ColNetId   : return int.MaxValue;
			case ColDirect  : return false;
			default         : return base.CreateNullData( name );
			}
		}

		#region ◆◇◆ グリッド操作 ◆◇◆
		/// <summary> グリッド値取得イベント </summary>
		/// <param name="sender">イベント発生源</param>
		/// <param name="e">イベント情報</param>
		protected override void dataGridView_CellValueNeeded( object sender , DataGridViewCellValueEventArgs e )
		{
			// Ignores requests for rows at or beyond the current RowCount.
			if( dataGridView.RowCount <= e.RowIndex ) { return; }

			// The cast requires each MainChs entry to be a ChMain.
			ChMain ch = (ChMain)ChInfo(e.RowIndex);

			switch( dataGridView.Columns[e.ColumnIndex].Name ) {
			case ColBoxType   : e.Value = ch.BoxType;                                       break;
			case ColSensorS   : e.Value = ch.SensorTypeS;                                   break;
			case ColNetId     : e.Value = ch.RenreniaNetID;                                      break;
			// Direct is not stored as a bool; it is shown as checked only when MajorType is
			// DirectMain.
			case ColDirect    : e.Value = ch.MajorType == StaticMeter.MajorMode.DirectMain; break;
			default           : base.dataGridView_CellValueNeeded( sender , e );            break;
			}
		}

		/// <summary> グリッド値設定イベント </summary>
		/// <param name="sender">イベント発生源</param>
		/// <param name="e">イベント情報</param>
		protected override void dataGridView_CellValuePushed( object sender , DataGridViewCellValueEventArgs e )
		{
			ChMain              ch = (ChMain)ChInfo(e.RowIndex);
			// Null or DBNull becomes the column's empty value first, so the type tests below can
			// still match; for example, clearing the net ID writes int.MaxValue.
			if( e.Value == null || e.Value == System.DBNull.Value ) {
				e.Value         = CreateNullData(dataGridView.Columns[e.ColumnIndex].Name);
			}

			switch( dataGridView.Columns[e.ColumnIndex].Name ) {
			// Each field is assigned only when the value has the column's type and differs from
			// the current one, so a value of the wrong type is ignored.
			case ColBoxType      : if( e.Value is StaticMeter.SwitchBox swbox   && swbox   != ch.BoxType      ) { ch.BoxType       = swbox;                                   } break;
			case ColSensorS      : if( e.Value is StaticMeter.StaticSensor ssensor && ssensor != ch.SensorTypeS) { ch.SensorTypeS    = ssensor;                                 } break;
			case ColNetId        : if( e.Value is int renreniaNetId                  && renreniaNetId != ch.RenreniaNetID   ) { ch.RenreniaNetID       = renreniaNetId;                                } break;
			// Checked maps to DirectMain and unchecked to SwitchBoxMain; if MajorType is some
			// other mode, it shows as unchecked, and pushing unchecked replaces it with
			// SwitchBoxMain.
			case ColDirect       : if( e.Value is bool direct                   )                              { StaticMeter.MajorMode type = direct ? StaticMeter.MajorMode.DirectMain : StaticMeter.MajorMode.SwitchBoxMain ; if( type != ch.MajorType ) { ch.MajorType     = type; } } break;
			default              : base.dataGridView_CellValuePushed( sender, e ); break;
			}
		}

		/// <summary> データセルが変更された </summary>
		/// <param name="sender">送信元</param>
		/// <param name="e">イベント情報</param>
		protected override void dataGridView_CurrentCellDirtyStateChanged(object sender, System.EventArgs e)
		{
			// Without this, a check box toggle stays pending until the cell loses focus;
			// committing right away pushes the Direct value as soon as it is clicked.
			int colIndex = dataGridView.CurrentCell.ColumnIndex;
			if (dataGridView.IsCurrentCellDirty && dataGridView.Columns[colIndex].Name == ColDirect)
			{
				dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
			}
		}

		/// <summary> ポップアップメニューを表示させるセル判定 </summary>
		/// <param name="colIndex">カラムインデックス</param>
		/// <returns> TRUE : ポップアップメニューを表示させる　FLASE : ポップアップメニューを表示させない </returns>
		protected override bool IsPopupMenuCell( int colIndex )
		{
			// Only switch box and sensor cells show the popup; Direct cells return false here even
			// though Direct has a submenu.
			string name = dataGridView.Columns[colIndex].Name;
			if( name == ColBoxType || name == ColSensorS ) {
				return true;
			}
			return false;
		}
		#endregion

		/// <summary> 使用しているリソースをすべてクリーンアップします。 </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			// components owns menuAdd2 from InitializeComponent, so disposing it releases that
			// strip as well.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region コンポーネント デザイナーで生成されたコード

		/// <summary> 必要なデザイナー変数です。 </summary>
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// デザイナー サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディターで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.menuAdd2 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsmiBoxType = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiSensorS = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiDirect = new System.Windows.Forms.ToolStripMenuItem();
			this.menuAdd2.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuAdd2
			// 
			this.menuAdd2.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.menuAdd2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiBoxType,
            this.tsmiSensorS,
            this.tsmiDirect});
			this.menuAdd2.Name = "menuAdd";
			this.menuAdd2.Size = new System.Drawing.Size(241, 133);
			// 
			// tsmiBoxType
			// 
			this.tsmiBoxType.Name = ColBoxType;
			this.tsmiBoxType.Size = new System.Drawing.Size(240, 32);
			this.tsmiBoxType.Text = "スイッチボックス";
			// 
			// tsmiSensorS
			// 
			this.tsmiSensorS.Name = ColSensorS;
			this.tsmiSensorS.Size = new System.Drawing.Size(240, 32);
			this.tsmiSensorS.Text = "センサー";
			// 
			// tsmiDirect
			// 
			this.tsmiDirect.Name = ColDirect;
			this.tsmiDirect.Size = new System.Drawing.Size(240, 32);
			this.tsmiDirect.Text = "ダイレクト";
			// 
			// ViewMainCh
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 18F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "ViewMainCh";
			this.menuAdd2.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Holds the designer menu items only until the FormMain constructor moves them into
		/// cntxtMenu, and is empty after that.
		/// </summary>
		private System.Windows.Forms.ContextMenuStrip menuAdd2;
		private System.Windows.Forms.ToolStripMenuItem tsmiBoxType;
		private System.Windows.Forms.ToolStripMenuItem tsmiSensorS;
		private System.Windows.Forms.ToolStripMenuItem tsmiDirect;

		#endregion
	}
}
