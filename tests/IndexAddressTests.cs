/*
 * Runs the jobs of the index and address page on picked sensors and checks the text that each job
 * writes to its label. The theory runs one job per row on the first sensor, optionally setting an
 * input control first. The facts set a calibration due date and read it back. They also move the
 * third sensor's address through three set paths and check each new address in later reads.
 * Finally they check that an address another sensor already has, or one that no sensor has, makes
 * the jobs report Failed.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace RgrTest.Tests {
	public class IndexAddressTests {
		// each row a job of the page, on the first sensor: AAA111, index 1, address 10, LB480A, firmware 1.23
		[Theory]
		[InlineData(null, null, "btnLB_GetAddress_SN", "lblLB_GetAddress_SN", "10")]
		[InlineData(null, null, "btnLB_GetAddress_Idx", "lblLB_GetAddress_Idx", "10")]
		[InlineData(null, null, "btnLB_GetIndex_Addr", "lblLB_GetIndex_Addr", "1")]
		[InlineData(null, null, "btnLB_GetIndex_SN", "lblLB_GetIndex_SN", "1")]
		[InlineData(null, null, "btnLB_AddressConflictExists", "lblLB_AddressConflictExists", "No")]
		[InlineData("udLB_WillAddressConflict", 20, "btnLB_WillAddressConflict", "lblLB_WillAddressConflict", "Yes")]
		[InlineData("udLB_WillAddressConflict", 21, "btnLB_WillAddressConflict", "lblLB_WillAddressConflict", "No")]
		[InlineData(null, null, "btnLB_BlinkLED_Idx", "lblLB_BlinkLED_Idx", "Success")]
		[InlineData(null, null, "btnLB_BlinkLED_Addr", "lblLB_BlinkLED_Addr", "Success")]
		[InlineData(null, null, "btnLB_BlinkLED_SN", "lblLB_BlinkLED_SN", "Success")]
		[InlineData(null, null, "btnLB_GetFirmwareVersion", "lblVersion", "1.23")]
		[InlineData(null, null, "btnLB_GetModelNumber_SN", "lblLB_GetModelNumber_SN", "LB480A")]
		[InlineData(null, null, "btnLB_GetModelNumber_Idx", "lblLB_GetModelNumber_Idx", "LB480A")]
		[InlineData(null, null, "btnLB_GetModelNumber_Addr", "lblLB_GetModelNumber_Addr", "LB480A")]
		[InlineData(null, null, "btnLB_GetSerNo_Idx", "lblLB_GetSerNo_Idx", "AAA111")]
		[InlineData(null, null, "btnLB_GetSerNo_Addr", "lblLB_GetSerNo_Addr", "AAA111")]
		[InlineData("udLB_IsSensorConnected_Addr", 10, "btnLB_IsSensorConnected_Addr", "lblLB_IsSensorConnected_Addr", "Yes")]
		[InlineData("txtLB_IsSensorConnected_SN", "AAA111", "btnLB_IsSensorConnected_SN", "lblLB_IsSensorConnected_SN", "Yes")]
		[InlineData("txtLB_IsSensorConnected_SN", "ZZZ999", "btnLB_IsSensorConnected_SN", "lblLB_IsSensorConnected_SN", "No")]
		[InlineData(null, null, "btnLB_DriverVersion", "lblLB_DriverVersion", "100")]
		public void JobShowsTheCurrentDevicesValue(string input, object value, string button, string label, string expected) {
			// When input is given, Harness.Set picks how to set it from the control's type: 20
			// goes into an up-down as a decimal and AAA111 goes into a text box as text.
			using (Harness h = new Harness()) {
				h.Pick(0);
				if (input != null)
					h.Set(input, value);
				h.Click(button);
				// Trailing NUL characters are trimmed before comparing, so a label whose text ends
				// in them still matches.
				Assert.Equal(expected, h.Text(label).TrimEnd('\0'));
			}
		}

		[Fact]
		public void CalDueDateSetIsReadBack() {
			using (Harness h = new Harness()) {
				h.Pick(0);
				h.Set("dtLB_SetCalDueDate", new DateTime(2027, 3, 4));
				h.Click("btnLB_SetCalDueDate");
				Assert.Equal("Success", h.Text("lblLB_SetCalDueDate"));
				h.Click("btnLB_GetCalDueDate");
				// The date 4 March 2027 is read back as month/day/two-digit year, 03/04/27.
				Assert.Equal("03/04/27", h.Text("lblLB_GetCalDueDate"));
			}
		}

		[Fact]
		public void NewAddressIsSeenInGetAddressAndTheSensorList() {
			using (Harness h = new Harness()) {
				h.Pick(2);
				// The third sensor is current with index 3, so this set moves it from address 30
				// to 31.
				h.Set("udLB_SetAddress_Idx_Address", 31);
				// ClickConfirming is needed because this job opens a message box, and a plain
				// click would wait on it.
				h.ClickConfirming("btnLB_SetAddress_Idx");
				Assert.Equal("Success", h.Text("lblLB_SetAddress_Idx"));
				h.Click("btnLB_GetAddress_Idx");
				Assert.Equal("31", h.Text("lblLB_GetAddress_Idx"));

				h.Set("udLB_SetAddress_SN_Addr", 32);
				h.ClickConfirming("btnLB_SetAddress_SN");
				Assert.Equal("Success", h.Text("lblLB_SetAddress_SN"));
				h.Click("btnLB_SensorList");
				// Row 3 now shows 32, so a set made by serial number changes the address the
				// sensor list reports.
				Assert.Equal("  3     32    CC33  ", h.Get<ListBox>("lstLB_SensorList").Items[2]);

				// The change job takes its old address from udAddress, so udAddress is set by hand
				// to 32, the address just written.
				h.Set("udAddress", 32);
				h.Set("udLB_ChangeAddress_NewAddress", 30);
				h.ClickConfirming("btnLB_ChangeAddress");
				Assert.Equal("Success", h.Text("lblLB_ChangeAddress"));
				h.Click("btnLB_GetAddress_SN");
				Assert.Equal("30", h.Text("lblLB_GetAddress_SN"));
			}
		}

		[Fact]
		public void AnAddressThatAnotherSensorHasIsRefused() {
			using (Harness h = new Harness()) {
				h.Pick(0);
				// 20 is the address that the conflict row above finds taken, so both the set and
				// the change are refused.
				h.Set("udLB_SetAddress_Idx_Address", 20);
				h.Click("btnLB_SetAddress_Idx");
				Assert.Equal("Failed", h.Text("lblLB_SetAddress_Idx"));
				h.Set("udLB_ChangeAddress_NewAddress", 20);
				h.Click("btnLB_ChangeAddress");
				Assert.Equal("Failed", h.Text("lblLB_ChangeAddress"));
				h.Click("btnLB_GetAddress_Idx");
				// After both refusals, the first sensor still answers at 10.
				Assert.Equal("10", h.Text("lblLB_GetAddress_Idx"));
			}
		}

		[Fact]
		public void AnAddressThatNoSensorHasFails() {
			using (Harness h = new Harness()) {
				h.Pick(0);
				// No listed sensor has address 99. The _Addr jobs read it from udAddress, except
				// the connection check, which reads its own up-down.
				h.Set("udAddress", 99);
				h.Set("udLB_IsSensorConnected_Addr", 99);
				foreach (string job in new[] { "GetIndex_Addr", "BlinkLED_Addr", "GetModelNumber_Addr", "GetSerNo_Addr", "IsSensorConnected_Addr" }) {
					h.Click("btnLB_" + job);
					// The connection check answers No for an empty address, while the other jobs
					// report Failed.
					Assert.Equal(job == "IsSensorConnected_Addr" ? "No" : "Failed", h.Text("lblLB_" + job));
				}
				h.Click("btnLB_GetFirmwareVersion");
				// Firmware version also fails once the current address is 99.
				Assert.Equal("Failed", h.Text("lblVersion"));
			}
		}
	}
}
