/*
 * Shows a dialog with a label for the sensor address and four numeric fields, each with three
 * decimals: pulse, peak and average range from -200 to 200, and duty cycle from 0 to 100. Its
 * properties read and write those controls directly, converting between double and decimal, and OK
 * or Cancel sets the DialogResult.
 */
using System;
using System.Windows.Forms;

namespace BelriLia {
	/// <summary>
	/// Asks for the pulse reference of the sensor at Addr: pulse, peak, average and duty cycle
	/// </summary>
	public class RgrTst_SetPulseRef : System.Windows.Forms.Form {
		private System.Windows.Forms.Label lblAddr;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown udPulse;
		private System.Windows.Forms.NumericUpDown udPeak;
		private System.Windows.Forms.NumericUpDown udAvg;
		private System.Windows.Forms.NumericUpDown udDCRef;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private int addr;

		public RgrTst_SetPulseRef() {
			InitializeComponent();
		}

		public int Addr {
			get { return addr; }
			set { addr = value; lblAddr.Text = "Address: " + value.ToString(); }
		}
		/// <summary>
		/// Assigning a value outside a control's range throws, and NaN or infinity cannot convert
		/// to decimal.
		/// </summary>
		public double Pulse { get { return (double)udPulse.Value; } set { udPulse.Value = (decimal)value; } }
		public double Peak { get { return (double)udPeak.Value; } set { udPeak.Value = (decimal)value; } }
		public double Avg { get { return (double)udAvg.Value; } set { udAvg.Value = (decimal)value; } }
		public double DCRef { get { return (double)udDCRef.Value; } set { udDCRef.Value = (decimal)value; } }

		private void InitializeComponent() {
			this.lblAddr = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.udPulse = new System.Windows.Forms.NumericUpDown();
			this.udPeak = new System.Windows.Forms.NumericUpDown();
			this.udAvg = new System.Windows.Forms.NumericUpDown();
			this.udDCRef = new System.Windows.Forms.NumericUpDown();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblAddr.Location = new System.Drawing.Point(12, 12);
			this.lblAddr.Size = new System.Drawing.Size(200, 20);
			this.lblAddr.Text = "Address:";
			this.label1.Location = new System.Drawing.Point(12, 44);
			this.label1.Size = new System.Drawing.Size(80, 20);
			this.label1.Text = "Pulse";
			this.label2.Location = new System.Drawing.Point(12, 74);
			this.label2.Size = new System.Drawing.Size(80, 20);
			this.label2.Text = "Peak";
			this.label3.Location = new System.Drawing.Point(12, 104);
			this.label3.Size = new System.Drawing.Size(80, 20);
			this.label3.Text = "Average";
			this.label4.Location = new System.Drawing.Point(12, 134);
			this.label4.Size = new System.Drawing.Size(80, 20);
			this.label4.Text = "Duty cycle";
			this.udPulse.Location = new System.Drawing.Point(100, 42);
			this.udPulse.Size = new System.Drawing.Size(110, 20);
			this.udPulse.DecimalPlaces = 3;
			this.udPulse.Minimum = new decimal(-200);
			this.udPulse.Maximum = new decimal(200);
			this.udPeak.Location = new System.Drawing.Point(100, 72);
			this.udPeak.Size = new System.Drawing.Size(110, 20);
			this.udPeak.DecimalPlaces = 3;
			this.udPeak.Minimum = new decimal(-200);
			this.udPeak.Maximum = new decimal(200);
			this.udAvg.Location = new System.Drawing.Point(100, 102);
			this.udAvg.Size = new System.Drawing.Size(110, 20);
			this.udAvg.DecimalPlaces = 3;
			this.udAvg.Minimum = new decimal(-200);
			this.udAvg.Maximum = new decimal(200);
			this.udDCRef.Location = new System.Drawing.Point(100, 132);
			this.udDCRef.Size = new System.Drawing.Size(110, 20);
			this.udDCRef.DecimalPlaces = 3;
			this.udDCRef.Maximum = new decimal(100);
			this.btnOK.Location = new System.Drawing.Point(30, 170);
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.Text = "OK";
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnCancel.Location = new System.Drawing.Point(120, 170);
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(230, 210);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblAddr, this.label1, this.label2, this.label3, this.label4,
				this.udPulse, this.udPeak, this.udAvg, this.udDCRef, this.btnOK, this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Text = "Set Pulse Reference";
		}
	}
}
