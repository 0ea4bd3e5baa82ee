/*
 * Checks how the form reports the connected sensors and fills its current-device fields from them.
 * Each test builds its own Harness, which shows the form and works it by clicking buttons and
 * setting controls found by field name. Pick(i) lists the sensors and then selects row i of that
 * list; selecting fills the serial number, index, address, model and options, but only while auto
 * fill is checked. The tests expect the sensors.txt list that Harness names to hold six sensors in
 * a fixed order.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RgrTest.Tests {
	public class CurrentDeviceTests {
		[Fact]
		public void SensorCountShowsTheConnectedSensors() {
			using (Harness h = new Harness()) {
				h.Click("btnLB_SensorCount");
				// Six is the number of sensors in that list, and the rows that the other tests
				// pick come from it.
				Assert.Equal("6", h.Text("lblLB_SensorCount"));
			}
		}

		[Fact]
		public void SensorListListsIndexAddressAndSerialNumber() {
			using (Harness h = new Harness()) {
				h.Click("btnLB_SensorList");
				string[] items = h.Get<ListBox>("lstLB_SensorList").Items.Cast<string>().ToArray();
				Assert.Equal(6, items.Length);
				// Rows are fixed-width columns of index, address and serial number, with the
				// serial padded to six characters, so the four-character CC33 keeps two trailing
				// spaces.
				Assert.Equal("  1     10    AAA111", items[0]);
				Assert.Equal("  3     30    CC33  ", items[2]);
			}
		}

		[Fact]
		public void PickingASensorFillsTheCurrentDeviceAndItsOptions() {
			using (Harness h = new Harness()) {
				h.Pick(0);
				Assert.Equal("AAA111", h.Text("txtSerNo"));
				Assert.Equal(1, h.Get<NumericUpDown>("udIndex").Value);
				Assert.Equal(10, h.Get<NumericUpDown>("udAddress").Value);
				Assert.Equal("LB480A", h.Text("lblCurrMN"));
				Assert.Equal(new[] { "Flt Opt = ST_ON", "Trg Opt = ST_OFF", "Rec Out Opt = ST_ON", "Conn type = N_TYPE",
					"Cal & Wty Opt = ST_OFF", "Best Match Opt = ST_ON", "Wty Opt Exp = 05/31/28", "Cal Opt Exp = 04/30/27" },
					h.Get<ListBox>("lstOptions").Items.Cast<string>());
			}
		}

		[Fact]
		public void PickingASensorWithAutoFillUncheckedFillsNothing() {
			using (Harness h = new Harness()) {
				h.Set("chkAutoFill", false);
				h.Pick(1);
				Assert.Equal("", h.Text("txtSerNo"));
				// -1 is what the up-down holds when no device is current, the same value that
				// btnClear leaves.
				Assert.Equal(-1, h.Get<NumericUpDown>("udAddress").Value);
				Assert.Empty(h.Get<ListBox>("lstOptions").Items);
			}
		}

		[Fact]
		public void ClearEmptiesTheCurrentDevice() {
			using (Harness h = new Harness()) {
				h.Pick(2);
				h.Click("btnClear");
				Assert.Equal("", h.Text("txtSerNo"));
				Assert.Equal(-1, h.Get<NumericUpDown>("udIndex").Value);
				Assert.Equal(-1, h.Get<NumericUpDown>("udAddress").Value);
				Assert.Empty(h.Get<ListBox>("lstOptions").Items);
				// With the index cleared to -1, the job has no sensor to ask, so it reports Failed
				// rather than an old address.
				h.Click("btnLB_GetAddress_Idx");
				Assert.Equal("Failed", h.Text("lblLB_GetAddress_Idx"));
			}
		}
	}
}
