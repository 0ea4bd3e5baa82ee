/*
 * Sets and reads back the measurement, triggering and recorder-out settings of the third sensor,
 * whose address is 30. It also checks the pulse-reference and frequency-response dialogs. The
 * theory sets one control, clicks its set button, then clicks its get button and compares the get
 * label's exact formatted text. The facts check that out-of-range values and an address with no
 * sensor are refused. They also check that OK applies a dialog's values while Cancel leaves them.
 * Finally, readings of the sixth sensor show how the response, offset and duty-cycle corrections
 * move them.
 */
using System.Windows.Forms;
using BelriLia;
using Xunit;

namespace RgrTest.Tests {
	public class SettingsTests {
		// each row a set then get of the measurement settings, triggering and recorder out pages, on the third sensor
		[Theory]
		[InlineData("cboLB_SetAntiAliasing", 1, "btnLB_SetAntiAliasing", "lblLB_SetAntiAliasing", "btnLB_GetAntiAliasing", "lblLB_GetAntiAliasing", "ST_ON: Success")]
		[InlineData("cboSetAutoPulseEnabled", 1, "btnSetAutoPulseEnabled", "lblSetAutoPulseEnabled", "btnGetAutoPulseEnabled", "lblGetAutoPulseEnabled", "ST_ON: Success")]
		[InlineData("udLB_SetPulseCriteria", 12.5, "btnLB_SetPulseCriteria", "lblLB_SetPulseCriteria", "btnLB_GetPulseCriteria", "lblLB_GetPulseCriteria", "12.500 : Success")]
		[InlineData("cboSetDutyCycleEnabled", 1, "btnSetDutyCycleEnabled", "lblSetDutyCycleEnabled", "btnGetDutyCycleEnabled", "lblGetDutyCycleEnabled", "ST_ON: Success")]
		[InlineData("udSetDutyCyclePerCent", 40, "btnSetDutyCyclePerCent", "lblSetDutyCyclePerCent", "btnGetDutyCyclePerCent", "lblGetDutyCyclePerCent", "40.000% :Success")]
		[InlineData("cboLB_SetOffsetEnabled", 1, "btnLB_SetOffsetEnabled", "lblLB_SetOffsetEnabled", "btnLB_GetOffsetEnabled", "lblLB_GetOffsetEnabled", "ST_ON: Success")]
		[InlineData("udLB_SetOffset", 3, "btnLB_SetOffset", "lblLB_SetOffset", "btnLB_GetOffset", "lblLB_GetOffset", "3.000 dB :Success")]
		[InlineData("udLB_SetCWReference", -7, "btnLB_SetCWReference", "lblLB_SetCWReference", "btnLB_GetCWReference", "lblLB_GetCWReference", "-7.000 DBM: Success")]
		[InlineData("cboLB_SetResponseEnabled", 1, "btnLB_SetResponseEnabled", "lblLB_SetResponseEnabled", "btnLB_GetResponseEnabled", "lblLB_GetResponseEnabled", "ST_ON: Success")]
		[InlineData("cboSetTTLTriggerInEnabled", 1, "btnSetTTLTriggerInEnabled", "lblSetTTLTriggerInEnabled", "btnGetTTLTriggerInEnabled", "lblGetTTLTriggerInEnabled", "ST_ON: Success")]
		[InlineData("cboSetTTLTriggerInInverted", 1, "btnSetTTLTriggerInInverted", "lblSetTTLTriggerInInverted", "btnGetTTLTriggerInInverted", "lblGetTTLTriggerInInverted", "ST_ON: Success")]
		[InlineData("cboSetTTLTriggerOutEnabled", 1, "btnSetTTLTriggerOutEnabled", "lblSetTTLTriggerOutEnabled", "btnGetTTLTriggerOutEnabled", "lblGetTTLTriggerOutEnabled", "ST_ON: Success")]
		[InlineData("cboSetTTLTriggerOutInverted", 1, "btnSetTTLTriggerOutInverted", "lblSetTTLTriggerOutInverted", "btnGetTTLTriggerOutInverted", "lblGetTTLTriggerOutInverted", "ST_ON: Success")]
		[InlineData("udSetTTLTriggerInTimeOut", 250, "btnSetTTLTriggerInTimeOut", "lblSetTTLTriggerInTimeOut", "btnGetTTLTriggerInTimeOut", "lblGetTTLTriggerInTimeOut", "250 msec :Success")]
		[InlineData("udSetRecorderOutSetup_Zero", -30, "btnSetRecorderOutSetup", "lblSetRecorderOutSetup", "btnGetRecorderOutSetup", "lblGetRecorderOutSetup", "-30.000 :0.000 :DBM: Success")]
		[InlineData("cboSetRecorderOutEnabled", 1, "btnSetRecorderOutEnabled", "lblSetRecorderOutEnabled", "btnGetRecorderOutEnabled", "lblGetRecorderOutEnabled", "ST_ON : Success")]
		public void SetThenGetShowsTheValueSet(string input, object value, string setButton, string setLabel, string getButton, string getLabel, string expected) {
			using (Harness h = new Harness()) {
				h.Pick(2);
				// Set converts value by control type: combo index 1 shows as ST_ON, and 12.5 is
				// read as a double and converted to decimal for the up-down.
				h.Set(input, value);
				h.Click(setButton);
				Assert.Equal("Success", h.Text(setLabel));
				h.Click(getButton);
				// Each get job formats its own text, for example 40.000% :Success or 250 msec
				// :Success, so spacing and colons must match exactly.
				Assert.Equal(expected, h.Text(getLabel));
			}
		}

		[Fact]
		public void SettingsOutsideTheirRangeOrAtAnAddressWithNoSensorFail() {
			using (Harness h = new Harness()) {
				h.Pick(2);
				// the up-down's 0 % is no duty cycle
				foreach (string setting in new[] { "LB_SetAntiAliasing", "SetTTLTriggerInEnabled", "SetRecorderOutEnabled", "SetDutyCyclePerCent" }) {
					// Each set runs with its control as the form first shows it, and each is
					// expected to fail.
					h.Click("btn" + setting);
					Assert.Equal("Failed", h.Text("lbl" + setting));
				}
				// Once the current address is 99, set jobs with valid values fail too, since no
				// sensor answers there.
				h.Set("udAddress", 99);
				foreach (string setting in new[] { "LB_SetOffset", "SetTTLTriggerInTimeOut", "SetRecorderOutSetup" }) {
					h.Click("btn" + setting);
					Assert.Equal("Failed", h.Text("lbl" + setting));
				}
				// A plain click is used here, so this job must report without opening its dialog,
				// which would otherwise wait for an answer.
				h.Click("btnLB_SetPulseReference");
				Assert.Equal("Error on get...", h.Text("lblLB_SetPulseReference"));
			}
		}

		[Fact]
		public void PulseReferenceDialogSetsWithOKAndNotWithCancel() {
			using (Harness h = new Harness()) {
				h.Pick(2);
				h.ClickAnswering<RgrTst_SetPulseRef>("btnLB_SetPulseReference", dialog => {
					Harness.Field<NumericUpDown>(dialog, "udPulse").Value = -3;
					Harness.Field<NumericUpDown>(dialog, "udAvg").Value = -9.5m;
					Harness.Field<Button>(dialog, "btnOK").PerformClick();
				});
				Assert.Equal("Success", h.Text("lblLB_SetPulseReference"));
				// The second opening shows the -9.5 average set by the first and the third
				// sensor's address, which proves OK stored the values.
				decimal shown = 0;
				string address = null;
				h.ClickAnswering<RgrTst_SetPulseRef>("btnLB_SetPulseReference", dialog => {
					shown = Harness.Field<NumericUpDown>(dialog, "udAvg").Value;
					address = Harness.Field<Label>(dialog, "lblAddr").Text;
					Harness.Field<Button>(dialog, "btnCancel").PerformClick();
				});
				Assert.Equal("Cancelled", h.Text("lblLB_SetPulseReference"));
				Assert.Equal(-9.5m, shown);
				Assert.Equal("Address: 30", address);
			}
		}

		/// <summary>
		/// points holds frequency and correction in pairs, and each pair is added to the dialog's
		/// list. With no points, every listed point is removed instead, so OK is clicked on an
		/// empty table.
		/// </summary>
		static void AnswerResponse(RgrTst_SetGetResponse dialog, string button, params decimal[] points) {
			for (int i = 0; i < points.Length; i += 2) {
				Harness.Field<NumericUpDown>(dialog, "udFrequency").Value = points[i];
				Harness.Field<NumericUpDown>(dialog, "udCorrection").Value = points[i + 1];
				Harness.Field<Button>(dialog, "btnAdd").PerformClick();
			}
			if (points.Length == 0)
				for (int n = Harness.Field<ListBox>(dialog, "lstPoints").Items.Count; n > 0; --n) {
					Harness.Field<ListBox>(dialog, "lstPoints").SelectedIndex = 0;
					Harness.Field<Button>(dialog, "btnRemove").PerformClick();
				}
			Harness.Field<Button>(dialog, button).PerformClick();
		}

		[Fact]
		public void ResponseOffsetAndDutyCycleModesMoveTheReadings() {
			using (Harness h = new Harness()) {
				h.Pick(5);
				h.Set("txtLB_SetFrequency", "150");
				h.Click("btnLB_SetFrequency");
				// With points 100→1 and 200→2 and frequency 150, the correction is 1 +
				// (150−100)/(200−100)·(2−1) = 1.5 dB.
				h.ClickAnswering<RgrTst_SetGetResponse>("btnLB_SetResponse", dialog => AnswerResponse(dialog, "btnOK", 100, 1, 200, 2));
				Assert.Equal("Success", h.Text("lblLB_SetResponse"));
				h.Click("btnLB_MeasureCW");
				// The stored response has no effect until it is enabled: -10 + 1.5 = -8.50.
				Assert.Equal("-10.00 dBm", h.Text("lblLB_MeasureCW"));
				h.Set("cboLB_SetResponseEnabled", 1);
				h.Click("btnLB_SetResponseEnabled");
				h.Click("btnLB_MeasureCW");
				Assert.Equal("-8.50 dBm", h.Text("lblLB_MeasureCW"));

				h.Set("udLB_SetOffset", 3);
				h.Click("btnLB_SetOffset");
				h.Set("cboLB_SetOffsetEnabled", 1);
				h.Click("btnLB_SetOffsetEnabled");
				h.Click("btnLB_MeasureCW");
				// An offset of 3 dB adds to the response correction: -8.50 + 3 = -5.50.
				Assert.Equal("-5.50 dBm", h.Text("lblLB_MeasureCW"));

				h.Set("udSetDutyCyclePerCent", 50);
				h.Click("btnSetDutyCyclePerCent");
				h.Set("cboSetDutyCycleEnabled", 1);
				h.Click("btnSetDutyCycleEnabled");
				h.Click("btnLB_MeasurePulse");
				// At a 50% duty cycle, pulse is CW − 10·log10(0.5): -5.50 + 3.01 = -2.49.
				Assert.Equal("Pulse=-2.49 dBm,  Peak=-2.49 dBm, CW=-5.50 dBm, DC=50.00%,", h.Text("lblLB_MeasurePulse"));

				int listed = 0;
				h.ClickAnswering<RgrTst_SetGetResponse>("btnLB_SetResponse", dialog => {
					listed = Harness.Field<ListBox>(dialog, "lstPoints").Items.Count;
					AnswerResponse(dialog, "btnCancel", 150, 5);
				});
				// The dialog opens listing the two stored points, and Cancel discards the added
				// 150→5.
				Assert.Equal(2, listed);
				Assert.Equal("Cancelled", h.Text("lblLB_SetResponse"));
				h.ClickAnswering<RgrTst_SetGetResponse>("btnLB_SetResponse", dialog => AnswerResponse(dialog, "btnOK"));
				// OK with every point removed sends an empty table, which the job reports as
				// Failed.
				Assert.Equal("Failed", h.Text("lblLB_SetResponse"));
			}
		}
	}
}
