/*
 * Edits a list of frequency points, each with a dB correction, in a dialog whose OK and Cancel
 * buttons set its DialogResult. Response loads and returns the points, and numPts counts them.
 * Adding a point goes back through the Response setter, which drops points at 0 MHz or below,
 * sorts by frequency and redraws. Removing a point deletes it by row index and redraws, so the
 * list rows and the points list keep one order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BelriLia {
	/// <summary>
	/// Edits a frequency response: the points that hold a frequency, each with its correction
	/// </summary>
	public class RgrTst_SetGetResponse : System.Windows.Forms.Form {
		private System.Windows.Forms.ListBox lstPoints;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown udFrequency;
		private System.Windows.Forms.NumericUpDown udCorrection;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private List<LB_API2_Declarations.ResponsePoints> points = new List<LB_API2_Declarations.ResponsePoints>();

		public RgrTst_SetGetResponse() {
			InitializeComponent();
		}

		/// <summary>The points, in order of frequency; never empty, for the caller hands over its first element</summary>
		public LB_API2_Declarations.ResponsePoints[] Response {
			// The getter returns a copy. With no points it returns one default point (0 MHz, 0
			// dB), while numPts still reports 0.
			get { return points.Count > 0 ? points.ToArray() : new LB_API2_Declarations.ResponsePoints[1]; }
			set {
				points.Clear();
				foreach (LB_API2_Declarations.ResponsePoints point in value)
					if (point.Frequency > 0)
						points.Add(point);
				points.Sort((a, b) => a.Frequency.CompareTo(b.Frequency));
				ShowPoints();
			}
		}

		/// <summary>How many points Response holds</summary>
		public int numPts {
			get { return points.Count; }
		}

		private void ShowPoints() {
			lstPoints.Items.Clear();
			foreach (LB_API2_Declarations.ResponsePoints point in points)
				lstPoints.Items.Add(string.Format("{0,12:F3} MHz {1,10:F3} dB", point.Frequency, point.Correction));
		}

		private void lstPoints_SelectedIndexChanged(object sender, System.EventArgs e) {
			if (lstPoints.SelectedIndex >= 0) {
				// The controls accept 0 to 100000 MHz and -100 to 100 dB, so a loaded point
				// outside those ranges makes this assignment throw.
				udFrequency.Value = (decimal)points[lstPoints.SelectedIndex].Frequency;
				udCorrection.Value = (decimal)points[lstPoints.SelectedIndex].Correction;
			}
		}

		// adds the point, or changes the correction of the point at that frequency
		private void btnAdd_Click(object sender, System.EventArgs e) {
			LB_API2_Declarations.ResponsePoints point = new LB_API2_Declarations.ResponsePoints();
			point.Frequency = (double)udFrequency.Value;
			point.Correction = (double)udCorrection.Value;
			// Both values come from the same 3-decimal control, so exact equality finds the
			// earlier entry. For example, 100.000 MHz at 1.2 dB replaces 100.000 MHz at 0.5 dB.
			points.RemoveAll(p => p.Frequency == point.Frequency);
			points.Add(point);
			// The copy is needed because the setter clears points before reading its argument. A
			// point added at 0 MHz, the control's minimum, is dropped by the setter's filter.
			Response = points.ToArray();
		}

		private void btnRemove_Click(object sender, System.EventArgs e) {
			if (lstPoints.SelectedIndex >= 0) {
				points.RemoveAt(lstPoints.SelectedIndex);
				ShowPoints();
			}
		}

		private void InitializeComponent() {
			this.lstPoints = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.udFrequency = new System.Windows.Forms.NumericUpDown();
			this.udCorrection = new System.Windows.Forms.NumericUpDown();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lstPoints.Location = new System.Drawing.Point(12, 12);
			this.lstPoints.Size = new System.Drawing.Size(260, 160);
			this.lstPoints.Font = new System.Drawing.Font("Courier New", 8.25F);
			this.lstPoints.SelectedIndexChanged += new System.EventHandler(this.lstPoints_SelectedIndexChanged);
			this.label1.Location = new System.Drawing.Point(12, 184);
			this.label1.Size = new System.Drawing.Size(100, 20);
			this.label1.Text = "Frequency (MHz)";
			this.label2.Location = new System.Drawing.Point(12, 212);
			this.label2.Size = new System.Drawing.Size(100, 20);
			this.label2.Text = "Correction (dB)";
			this.udFrequency.Location = new System.Drawing.Point(120, 182);
			this.udFrequency.Size = new System.Drawing.Size(100, 20);
			this.udFrequency.DecimalPlaces = 3;
			this.udFrequency.Maximum = new decimal(100000);
			this.udCorrection.Location = new System.Drawing.Point(120, 210);
			this.udCorrection.Size = new System.Drawing.Size(100, 20);
			this.udCorrection.DecimalPlaces = 3;
			this.udCorrection.Minimum = new decimal(-100);
			this.udCorrection.Maximum = new decimal(100);
			this.btnAdd.Location = new System.Drawing.Point(12, 242);
			this.btnAdd.Size = new System.Drawing.Size(120, 23);
			this.btnAdd.Text = "Add / Change";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.btnRemove.Location = new System.Drawing.Point(152, 242);
			this.btnRemove.Size = new System.Drawing.Size(120, 23);
			this.btnRemove.Text = "Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			this.btnOK.Location = new System.Drawing.Point(56, 280);
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.Text = "OK";
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnCancel.Location = new System.Drawing.Point(152, 280);
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(284, 316);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lstPoints, this.label1, this.label2, this.udFrequency, this.udCorrection,
				this.btnAdd, this.btnRemove, this.btnOK, this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Text = "Set Response";
		}
	}
}
