/*
 * Checks the initialize, frequency, averaging, measurement and limit jobs on picked sensors
 * through the text of the form's labels. Readings depend on the sensor picked: the first and
 * fourth read -10.00 dBm CW, and the second reads a 25% duty cycle. Continuous readings are
 * checked by letting the form run with Harness.Wait between changes. Limits are set, enabled and
 * then seen as a verdict appended to a reading once the pass/fail box is checked.
 */
using Xunit;

namespace RgrTest.Tests {
	public class InitCWLimitsTests {
		[Theory]
		[InlineData("btnLB_InitializeSensor_Idx", "lblLB_InitializeSensor_Idx")]
		[InlineData("btnLB_InitializeSensor_Addr", "lblLB_InitializeSensor_Addr")]
		[InlineData("btnLB_InitializeSensor_SN", "lblLB_InitializeSensor_SN")]
		public void InitializeSucceeds(string button, string label) {
			using (Harness h = new Harness()) {
				h.Pick(0);
				h.Click(button);
				Assert.Equal("Success", h.Text(label));
			}
		}

		[Fact]
		public void FrequencyAndAveragesTypedAreReadBack() {
			using (Harness h = new Harness()) {
				h.Pick(0);
				h.Set("txtLB_SetFrequency", "2450.5");
				h.Click("btnLB_SetFrequency");
				Assert.Equal("Success", h.Text("lblLB_SetFrequency"));
				h.Click("btnLB_GetFrequency");
				// The frequency typed as 2450.5 is read back with two decimals, as 2450.50.
				Assert.Equal("2450.50", h.Text("txtLB_GetFrequency"));
				h.Set("txtLB_SetAverages", "16");
				h.Click("btnLB_SetAverages");
				Assert.Equal("Success", h.Text("lblLB_SetAverages"));
				h.Click("btnLB_GetAverages");
				Assert.Equal("16", h.Text("txtLB_GetAverages"));
			}
		}

		[Theory]
		[InlineData("LB_SetFrequency")]
		[InlineData("LB_SetAverages")]
		public void FrequencyOrAveragesThatIsNoNumberFails(string setting) {
			using (Harness h = new Harness()) {
				h.Pick(0);
				// Text that is not a number makes the set job report Failed.
				h.Set("txt" + setting, "abc");
				h.Click("btn" + setting);
				Assert.Equal("Failed", h.Text("lbl" + setting));
			}
		}

		[Fact]
		public void MeasureCWReadsTheAveragePowerInTheSetUnits() {
			using (Harness h = new Harness()) {
				h.Pick(3);
				h.Click("btnLB_MeasureCW");
				Assert.Equal("-10.00 dBm", h.Text("lblLB_MeasureCW"));
				// Combo index 4 selects watts, as the get job then reports.
				h.Set("cboLB_SetMeasurementPowerUnits", 4);
				h.Click("btnLB_SetMeasurementPowerUnits");
				Assert.Equal("Success", h.Text("lblLB_SetMeasurementPowerUnits"));
				h.Click("btnLB_GetMeasurementPowerUnits");
				Assert.Equal("Units = W", h.Text("lblLB_GetMeasurementPowerUnits"));
				h.Click("btnLB_MeasureCW");
				// -10 dBm is 10^(-10/10) mW = 0.1 mW, which is 1.000000E-004 W in the label's
				// six-digit exponent form.
				Assert.Equal("1.000000E-004 W", h.Text("lblLB_MeasureCW"));
				// another sensor's reading comes in that sensor's units
				h.Pick(0);
				h.Click("btnLB_MeasureCW");
				// The unit change applied to the fourth sensor only, so the first still reads in
				// dBm.
				Assert.Equal("-10.00 dBm", h.Text("lblLB_MeasureCW"));
			}
		}

		[Fact]
		public void MeasurePulseReadsPulsePeakCWAndDutyCycle() {
			using (Harness h = new Harness()) {
				h.Pick(1);
				h.Click("btnLB_MeasurePulse");
				// CW is pulse power scaled by the duty cycle: 0 dBm + 10·log10(0.25) = -6.02 dBm.
				Assert.Equal("Pulse=0.00 dBm,  Peak=0.00 dBm, CW=-6.02 dBm, DC=25.00%,", h.Text("lblLB_MeasurePulse"));
			}
		}

		[Theory]
		[InlineData("CW", "-10.00 dBm")]
		[InlineData("Pulse", "Pulse=-10.00 dBm,  Peak=-10.00 dBm, CW=-10.00 dBm, DC=100.00%,")]
		public void ContinuousReadingsGoOnWhileTheirBoxIsChecked(string kind, string reading) {
			using (Harness h = new Harness()) {
				h.Pick(0);
				h.Click("btnLB_InitializeSensor_Addr");
				h.Set("cbLB_Measure" + kind, true);
				// The wait lets the form keep taking readings while the box is checked, as it does
				// between a user's clicks.
				Harness.Wait(1500);
				Assert.Equal(reading, h.Text("lblLB_Measure" + kind));
				h.Set("cbLB_Measure" + kind, false);
				// The label is emptied by hand; if it stays empty after the second wait, readings
				// stopped when the box was unchecked.
				h.Set("lblLB_Measure" + kind, "");
				Harness.Wait(1500);
				Assert.Equal("", h.Text("lblLB_Measure" + kind));
			}
		}

		[Fact]
		public void MeasuringAtAnAddressWithNoSensorFails() {
			using (Harness h = new Harness()) {
				h.Pick(0);
				h.Set("udAddress", 99);
				h.Click("btnLB_MeasureCW");
				Assert.Equal("Failed", h.Text("lblLB_MeasureCW"));
				h.Click("btnLB_MeasurePulse");
				Assert.Equal("Failed", h.Text("lblLB_MeasurePulse"));
			}
		}

		[Fact]
		public void LimitsJudgeTheReading() {
			using (Harness h = new Harness()) {
				h.Pick(4);
				h.Set("ckCWPF", true);
				h.Click("btnLB_MeasureCW");
				// With the pass/fail box checked and no limit enabled, the reading carries
				// NO_DETERMINATION.
				Assert.Equal("-10.00 dBm - NO_DETERMINATION", h.Text("lblLB_MeasureCW"));

				h.Set("udSetSingleSidedLimit", -5);
				h.Set("cboSetSingleSidedLimit_Rule", 0);
				h.Click("btnSetSingleSidedLimit");
				Assert.Equal("Success", h.Text("lblSetSingleSidedLimit"));
				h.Click("btnLB_GetSingleSidedLimit");
				Assert.Equal("-5.00 DBM:  PASS_GT", h.Text("lblGetSingleSidedLimit"));
				h.Set("cboLB_SetLimitEnabled_State", 1);
				h.Click("btnLB_SetLimitEnabled");
				Assert.Equal("Success", h.Text("lblLB_SetLimitEnabled_Rslt"));
				h.Click("btnLB_GetLimitEnabled");
				Assert.Equal("SINGLE_SIDED", h.Text("lblLB_GetLimitEnabled_State"));
				h.Click("btnLB_MeasureCW");
				// Rule 0 is PASS_GT and -10 is not greater than -5, so the enabled single-sided
				// limit fails the reading.
				Assert.Equal("-10.00 dBm - FAIL", h.Text("lblLB_MeasureCW"));

				h.Set("udLB_SetDoubleSidedLimit_Lower", -20);
				h.Set("udLB_SetDoubleSidedLimit_Upper", -5);
				h.Set("cboLB_SetDoubleSidedLimit_Rule", 0);
				h.Click("btnSetDoubleSidedLimit");
				Assert.Equal("Success", h.Text("lblLB_SetDoubleSidedLimit"));
				h.Click("btnGetDoubleSidedLimit");
				Assert.Equal("LL: -20.00  UL: -5.00  DBM  : PASS_BETWEEN_EXC", h.Text("lblGetDoubleSidedLimit"));
				h.Set("cboLB_SetLimitEnabled_State", 2);
				h.Click("btnLB_SetLimitEnabled");
				h.Set("ckPulsePF", true);
				h.Click("btnLB_MeasurePulse");
				// With the double-sided limit enabled, the pulse reading lies strictly between -20
				// and -5 and passes under PASS_BETWEEN_EXC.
				Assert.EndsWith("- PASS", h.Text("lblLB_MeasurePulse"));
				h.Set("cboLB_SetDoubleSidedLimit_Rule", 2);
				h.Click("btnSetDoubleSidedLimit");
				h.Click("btnLB_MeasurePulse");
				// The same reading judged under the rule at combo index 2 is a failure.
				Assert.EndsWith("- FAIL", h.Text("lblLB_MeasurePulse"));
			}
		}
	}
}
