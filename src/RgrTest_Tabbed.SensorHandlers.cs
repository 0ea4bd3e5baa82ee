/*
 * Event handlers for a Windows Forms test form that drives a power-sensor library through static
 * calls on LB_API2_Declarations and shows each call's outcome in a label. Listing sensors fills
 * the shared sensDesc array. Selecting a row copies that sensor's address, index and serial number
 * into currAddr, currIdx and currSN and into their edit controls, and the controls' change
 * handlers write manual edits back into the same fields. Almost every other button reads those
 * three fields instead of its own inputs, so a sensor must be chosen or typed in first. CURR_UNITS
 * caches the sensor's power units so the measurement routines can label their readings; it is
 * refreshed on address change and on a successful get or set of units.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;

using System.Runtime.InteropServices;
using System.Text;


namespace BelriLia {
	/// <summary>
	/// Displays a simple test harness for the DallaRenMeter API
	/// </summary>
	public partial class RgrTest_Tabbed : System.Windows.Forms.Form{

        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Address of the sensor the other buttons act on; -1 means none chosen, which is also what
        /// btnClear_Click restores.
        /// </summary>
        private int currAddr = -1;
        /// <summary>
        /// Device index of the current sensor, used by the *_Idx calls; -1 means none chosen.
        /// </summary>
        private int currIdx = -1;
        private int currMarkerIdx = 0;
        private int currGateIdx = 0;

        /// <summary>
        /// Units last read from or written to the sensor, used only to pick the suffix and number
        /// format in MeasCW and MeasPulse. It starts as DBM until a units call or an address change
        /// updates it.
        /// </summary>
        private LB_API2_Declarations.PWR_UNITS CURR_UNITS = LB_API2_Declarations.PWR_UNITS.DBM;
        private Boolean inMeasurement = false;
        private Boolean overWriteComplete = false;

        public RgrTest_Tabbed()
		{
			InitializeComponent();
		}


		private void button1_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

        private void btnSensorCount_Click(object sender, System.EventArgs e)
        {
            // Shows the raw count from the library, so a negative error code would appear here as
            // a number.
            lblLB_SensorCount.Text = LB_API2_Declarations.LB_SensorCnt().ToString();
        }






        private void btnLB_SensorList_Click(object sender, System.EventArgs e)
        {
            // The count sizes the buffer below, so the list call can fill at most that many
            // descriptors.
            int cnt = LB_API2_Declarations.LB_SensorCnt();
            // The list is cleared before any branch, so it ends up holding either one row per
            // sensor or a single message row.
            lstLB_SensorList.Items.Clear();
            if (cnt > 0)
            {
                // sensDesc is replaced only when at least one sensor is reported; with no sensors
                // the previous array is kept. The selection handler relies on it to map list rows
                // back to sensors.
                sensDesc = new LB_API2_Declarations.SDByte[cnt];


                // Passing the first element by reference hands the native side the start of the
                // contiguous struct array, and cnt tells it how many entries it may write.
                int retVal = LB_API2_Declarations.LB_SensorList(ref sensDesc[0], cnt);
                if (retVal >= 1)
                {
                    for (int i = 0; i < cnt; ++i)
                    {
                        // Index and address are right-aligned to width 3 so the columns line up;
                        // index 2 and address 5 give "  2      5    " followed by the serial
                        // number.
                        string str = string.Format("{0,3:d}    {1,3:d}    ", (sensDesc[i].DeviceIndex), sensDesc[i].DeviceAddress);
                        str += sensDesc[i].SN();
                        lstLB_SensorList.Items.Add(str);
                    }
                } //End if success
                else
                {
                    // On failure the negative return code is shown after the error prefix, so the
                    // list row carries the library's own code.
                    lstLB_SensorList.Items.Add(MSG_ERROR_START + retVal.ToString());

                } //End if error
            } //End if at least one sensor
            else
            {
                // NO sensors connected
                lstLB_SensorList.Items.Add(MSG_NO_SENSOR_CONNECTED);
            } //End if no sensor no connected
        }//End btnLB_SensorList_Click

        private void lstLB_SensorList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
              // Any exception, including a null sensDesc before the list has ever been fetched, is
              // caught and ignored, so a selection then has no visible effect.
              try
            {
                // Rows and descriptors only line up when the counts match; this keeps a message
                // row from being used as an index into sensDesc.
                if (sensDesc.Length == lstLB_SensorList.Items.Count)
                {
                    // SelectedIndex is -1 when the selection is cleared, for example by
                    // Items.Clear in the list handler, and that case is skipped.
                    if (lstLB_SensorList.SelectedIndex >= 0)
                    {

                        // Without auto-fill the selection changes nothing; the fields keep their
                        // old values.
                        if (chkAutoFill.CheckState == CheckState.Checked)
                        {
                            int retVal;
                            int tempDay = 0, tempYear = 0, tempMonth = 0;

                            LB_API2_Declarations.MODEL_NUMBER retMNString = LB_API2_Declarations.MODEL_NUMBER.MNUknwn;
                            LB_API2_Declarations.FEATURE_STATE  optionState = LB_API2_Declarations.FEATURE_STATE.ST_OFF;
                            LB_API2_Declarations.CONN_TYPES connectorOptState = LB_API2_Declarations.CONN_TYPES.NOT_SET;

                            // Fields are set before the controls below, so they already hold the
                            // chosen sensor even though the control change handlers write the same
                            // values back.
                            currAddr = sensDesc[lstLB_SensorList.SelectedIndex].DeviceAddress;
                            currIdx = sensDesc[lstLB_SensorList.SelectedIndex].DeviceIndex;
                            currSN = sensDesc[lstLB_SensorList.SelectedIndex].SN();

                            txtSerNo.Text = currSN;
                            // Assigning Value can raise udAddress's ValueChanged, whose handler
                            // also reads the power units for this address.
                            udAddress.Value = currAddr;
                            udIndex.Value = currIdx;

                            //Fetch sensor's MN
                            retVal = LB_API2_Declarations.LB_GetModelNumber_Addr(currAddr, ref retMNString);
                            if (retVal <= 0)
                            {
                                MessageBox.Show("Error getting model number");
                                return;
                            }
                            lblCurrMN.Text = retMNString.ToString();

                            //Fetch features
                            lstOptions.Items.Clear();

                            // optionState is reused for every on/off option, so each value is
                            // added to the list before the next call overwrites it.
                            retVal = LB_API2_Declarations.LB_GetFilterOpt(currSN, ref optionState);
                            if (retVal <= 0)
                            {
                                MessageBox.Show("Error getting filter option");
                                return;
                            }
                            lstOptions.Items.Add("Flt Opt = " + optionState.ToString());

                            retVal = LB_API2_Declarations.LB_GetTriggerOpt(currSN, ref optionState);
                            if (retVal <= 0)
                            {
                                MessageBox.Show("Error getting trigger option");
                                return;
                            }
                            lstOptions.Items.Add("Trg Opt = " + optionState.ToString());

                            retVal = LB_API2_Declarations.LB_GetRecorderOutOption(currSN, ref optionState);
                            if (retVal <= 0)
                            {
                                MessageBox.Show("Error getting recorder out option");
                                return;
                            }
                            lstOptions.Items.Add("Rec Out Opt = " + optionState.ToString());

                            // The connector option has its own enum type, so it uses
                            // connectorOptState instead of optionState.
                            retVal = LB_API2_Declarations.LB_GetConnectorOption(currSN, ref connectorOptState);
                            if (retVal <= 0)
                            {
                                MessageBox.Show("Error getting connect type option");
                                return;
                            }
                            lstOptions.Items.Add("Conn type = " + connectorOptState.ToString());

                            retVal = LB_API2_Declarations.LB_GetCalAndWtyOption(currSN, ref optionState);
                            if (retVal <= 0)
                            {
                                MessageBox.Show("Error getting cal and warranty option");
                                return;
                            }
                            lstOptions.Items.Add("Cal & Wty Opt = " + optionState.ToString());

                            retVal = LB_API2_Declarations.LB_GetBestMatchOpt(currSN, ref optionState);
                            if (retVal <= 0)
                            {
                                MessageBox.Show("Error getting best match option");
                                return;
                            }
                            lstOptions.Items.Add("Best Match Opt = " + optionState.ToString());

                            retVal = LB_API2_Declarations.LB_GetWtyOptExpDate(currSN, ref tempYear, ref tempMonth, ref tempDay);
                            if (retVal <= 0)
                            {
                                MessageBox.Show("Error getting warranty option expiration date");
                                return;
                            }
                            // Formatted as month/day/year, each padded to at least two digits;
                            // month 3, day 7, year 25 give "03/07/25".
                            lstOptions.Items.Add("Wty Opt Exp = " + string.Format("{0:D2}/", tempMonth) + string.Format("{0:D2}/", tempDay) + string.Format("{0:D2}", tempYear));

                            // The same temporaries are reused; the warranty date was already
                            // written to the list above.
                            retVal = LB_API2_Declarations.LB_GetCalOptExpDate(currSN, ref tempYear, ref tempMonth, ref tempDay);
                            if (retVal <= 0)
                            {
                                MessageBox.Show("Error getting cal option expiration date");
                                return;
                            }
                            lstOptions.Items.Add("Cal Opt Exp = " + string.Format("{0:D2}/", tempMonth) + string.Format("{0:D2}/", tempDay) + string.Format("{0:D2}", tempYear));

                            return;
                        } //End if auto populate
                    }// End if valid index
                }//End if array match
            }//End try
            catch (Exception)
            {
            }//End catch
        }//End lstLB_SensorList_SelectedIndexChanged

        private void btnClear_Click(object sender, System.EventArgs e)
        {
            // Resets the shared fields to their "no sensor" values. The assignments to udAddress
            // and udIndex need both controls' Minimum to allow -1, or NumericUpDown throws
            // ArgumentOutOfRangeException.
            currSN = "";
            txtSerNo.Text = "";

            currAddr = -1;
            udAddress.Value = -1;

            currIdx = -1;
            udIndex.Value = -1;

            // Only the option list is cleared; labels from earlier calls keep their text.
            lstOptions.Items.Clear();

        }

        private void btnLB_GetAddress_SN_Click(object sender, System.EventArgs e)
        {
            try
            {
                int retVal = 0;

                // Pad or truncate
                if (currSN.Length < 6)
                {
                    // Pad
                    currSN = currSN + new string(' ', 6 - currSN.Length);
                }
                else if (currSN.Length > 6) {
                    currSN = currSN.Substring(0, 6);
                }

                retVal = LB_API2_Declarations.LB_GetAddress_SN(currSN);
                // A positive return is the address itself; zero or negative is shown as a failure.
                if (retVal > 0)
                    this.lblLB_GetAddress_SN.Text = retVal.ToString();
                else
                    this.lblLB_GetAddress_SN.Text = MSG_FAILED;
            }
            catch (Exception)
            {
                this.lblLB_GetAddress_SN.Text = MSG_FAILED;
            }
        }//End btnLB_GetAddress_SN_Click

        private void btnLB_GetAddress_Idx_Click(object sender, System.EventArgs e)
        {
            // No try block here: the call takes only an int, and any non-positive result is
            // reported as a failure.
            int retVal = LB_API2_Declarations.LB_GetAddress_Idx(currIdx);
            if (retVal > 0)
                this.lblLB_GetAddress_Idx.Text = retVal.ToString();
            else
                this.lblLB_GetAddress_Idx.Text = MSG_FAILED;

        }//End btnLB_GetAddress_Idx_Click

        private void btnLB_SetAddress_Idx_Click(object sender, System.EventArgs e)
        {
            // Decimal.ToInt32 truncates toward zero, so a fractional up-down value such as 5.9
            // becomes 5.
            int retriveAddress = Decimal.ToInt32(udLB_SetAddress_Idx_Address.Value);
            int retVal = LB_API2_Declarations.LB_SetAddress_Idx(currIdx,retriveAddress);

            if (retVal >= 1)
            {
                // The new address is read back only after the user confirms the reconnect prompt;
                // if the dialog returns anything but OK, the label keeps its previous text.
                DialogResult dialogresult = MessageBox.Show(MSG_DISCONNECT_RECONNECT_SENSOR);

                if (dialogresult == DialogResult.OK)
                {
                    // Verify
                    if (retriveAddress == LB_API2_Declarations.LB_GetAddress_Idx(currIdx))
                    {
                        this.lblLB_SetAddress_Idx.Text = MSG_SUCCESS;
                    }
                    else
                    {
                        this.lblLB_SetAddress_Idx.Text = MSG_FAILED;
                    }
                }
            }
            else
            {
                this.lblLB_SetAddress_Idx.Text = MSG_FAILED;
            }
        }//End btnLB_SetAddress_Idx_Click

        private void btnLB_SetAddress_SN_Click(object sender, System.EventArgs e)
        {
            try
            {
                int retriveAddress = Decimal.ToInt32(udLB_SetAddress_SN_Addr.Value);
                // The sensor is chosen by currSN, which may already have been padded to six
                // characters by btnLB_GetAddress_SN_Click.
                int retVal = LB_API2_Declarations.LB_SetAddress_SN(currSN, retriveAddress);
                
                if (retVal >= 1)
                {

                    DialogResult dialogresult = MessageBox.Show(MSG_DISCONNECT_RECONNECT_SENSOR);

                    if (dialogresult == DialogResult.OK)
                    {
                        // Verify
                        if (retriveAddress == LB_API2_Declarations.LB_GetAddress_SN(currSN))
                        {
                            this.lblLB_SetAddress_SN.Text = MSG_SUCCESS;
                        }
                        else
                        {
                            this.lblLB_SetAddress_SN.Text = MSG_FAILED;
                        }
                    } //End if user confirmed restart
                }//End if set address success
                else
                {
                    this.lblLB_SetAddress_SN.Text = MSG_FAILED;
                }
            } // End try
            catch (Exception)
            {
                this.lblLB_SetAddress_SN.Text = MSG_FAILED;


            }
        } //End btnLB_SetAddress_SN_Click

        private void btnLB_ChangeAddress_Click(object sender, System.EventArgs e)
        {
           try
            {
                DialogResult dialogresult = DialogResult.None;
                int retriveAddress = Decimal.ToInt32(udLB_ChangeAddress_NewAddress.Value);
                // The sensor is addressed by its current address here, but the result is checked
                // below through currIdx, so both fields must describe the same sensor.
                int retVal = LB_API2_Declarations.LB_ChangeAddress(currAddr, retriveAddress);
                if (retVal >= 1)
                {
                    dialogresult = MessageBox.Show(MSG_DISCONNECT_RECONNECT_SENSOR);

                    if (dialogresult == DialogResult.OK)
                    {
                        // Verify
                        if (retriveAddress == LB_API2_Declarations.LB_GetAddress_Idx(currIdx))
                        {
                            this.lblLB_ChangeAddress.Text = MSG_SUCCESS;
                        }
                        else
                        {
                            this.lblLB_ChangeAddress.Text = MSG_FAILED;
                        }
                    } //End if user confirmed restart
                }//End if set address success
                else
                {
                    this.lblLB_ChangeAddress.Text = MSG_FAILED;
                }
            } // End try
            catch (Exception)
            {
                this.lblLB_ChangeAddress.Text = MSG_FAILED;
            }
        }//End btnLB_ChangeAddress_Click

        private void lblLB_ChangeAddress_Click(object sender, System.EventArgs e)
        {

        }
  


        private void btnLB_GetIndex_Addr_Click(object sender, System.EventArgs e)
        {
            // Copies the shared field, so this call acts on the address last chosen in the list or
            // typed into udAddress.
            int addr = currAddr ;
            int retVal = LB_API2_Declarations.LB_GetIndex_Addr(addr);
            
            // Index results below 1 count as failure, so an index of 0 would also be shown as
            // failed.
            if (retVal < 1)
                this.lblLB_GetIndex_Addr.Text = MSG_FAILED;
            else
                this.lblLB_GetIndex_Addr.Text = retVal.ToString();

        }//End btnLB_GetIndex_Addr_Click

        private void btnLB_GetIndex_SN_Click(object sender, System.EventArgs e)
        {
            string sn = currSN;
            int retVal = LB_API2_Declarations.LB_GetIndex_SN(sn);

            if (retVal < 1)
                this.lblLB_GetIndex_SN.Text = MSG_FAILED;
            else
                this.lblLB_GetIndex_SN.Text = retVal.ToString();
        }//End btnLB_GetIndex_SN_Click

        private void btnLB_AddressConflictExists_Click(object sender, System.EventArgs e)
        {
            // Three outcomes: negative is a failure, 1 or more means a conflict exists, 0 means
            // none.
            int retVal = LB_API2_Declarations.LB_AddressConflictExists();

            // The error case is checked first because a plain ≥1 test alone would treat every
            // negative code as "no conflict".
            if (retVal < 0)
            {
                this.lblLB_AddressConflictExists.Text = MSG_FAILED;
            }
            else
            {
                if (retVal >= 1)
                {
                    this.lblLB_AddressConflictExists.Text = MSG_ADRESSCONFLICTEXISTS_TRUE;
                }
                else
                {
                    this.lblLB_AddressConflictExists.Text = MSG_ADRESSCONFLICTEXISTS_FALSE;
                }
            }
        }

        private void btnLB_WillAddressConflict_Click(object sender, System.EventArgs e)
        {
            // The cast from decimal truncates toward zero, like Decimal.ToInt32 elsewhere in this
            // class.
            int desiredAddress = (Int32)udLB_WillAddressConflict.Value;
            int retVal = LB_API2_Declarations.LB_WillAddressConflict(desiredAddress);

            // Same three-way reading as btnLB_AddressConflictExists_Click, but failure shows the
            // conflict-specific failure text.
            if (retVal < 0)
            {
                this.lblLB_WillAddressConflict.Text = MSG_ADRESSCONFLICTEXISTS_FAILED;
            }
            else
            {
                if (retVal >= 1)
                {
                    this.lblLB_WillAddressConflict.Text = MSG_ADRESSCONFLICTEXISTS_TRUE;
                }
                else
                {
                    this.lblLB_WillAddressConflict.Text = MSG_ADRESSCONFLICTEXISTS_FALSE;
                }
            }
        }

        private void btnLB_BlinkLED_Idx_Click(object sender, System.EventArgs e)
        {
            int idx = currIdx ;
            int retVal = LB_API2_Declarations.LB_BlinkLED_Idx(idx);
            // Only an exact return of 1 counts as success here, unlike the ≥1 tests used by most
            // other handlers.
            if (retVal == 1)
                this.lblLB_BlinkLED_Idx.Text = MSG_SUCCESS;
            else
                this.lblLB_BlinkLED_Idx.Text = MSG_FAILED;

        }

        private void btnLB_BlinkLED_Addr_Click(object sender, System.EventArgs e)
        {
            int addr = currAddr;
            int retVal = LB_API2_Declarations.LB_BlinkLED_Addr(addr);
            if (retVal == 1)
                this.lblLB_BlinkLED_Addr.Text = MSG_SUCCESS;
            else
                this.lblLB_BlinkLED_Addr.Text = MSG_FAILED;
        }

        private void btnLB_BlinkLED_SN_Click(object sender, System.EventArgs e)
        {
            try
            {
                string sn = currSN;
                // Uses currSN as it stands, so any padding applied by btnLB_GetAddress_SN_Click
                // carries over.
                int retVal = LB_API2_Declarations.LB_BlinkLED_SN(sn);
                if (retVal == 1)
                    this.lblLB_BlinkLED_SN.Text = MSG_SUCCESS;
                else
                    this.lblLB_BlinkLED_SN.Text = MSG_FAILED;
            }
            catch (Exception)
            {
                this.lblLB_BlinkLED_SN.Text = MSG_FAILED;

            }

        }

        private void btnLB_GetFirmwareVersion_Click(object sender, System.EventArgs e)
        {
            // The buffer holds 20 bytes, and the same length is passed to the call so the native
            // side knows its capacity.
            byte[] bRetVersion = new byte[20];
            int addr = currAddr ;
            try
            {

                int retVal = LB_API2_Declarations.LB_GetFirmwareVersion(addr, ref bRetVersion[0], 20);
                if (retVal >= 1)
                    this.lblVersion.Text = ASCIIEncoding.ASCII.GetString(bRetVersion);
                else
                    this.lblVersion.Text = MSG_FAILED;
            }
            catch (Exception)
            {
                this.lblVersion.Text = MSG_FAILED;

            }

        }


        private void btnLB_SetCalDueDate_Click(object sender, System.EventArgs e)
        {
            try
            {
                string sn = currSN;
                // Only the last two digits of the year are sent; 2031 becomes 31. Month and day
                // come from the picker as 1-based values.
                int year = dtLB_SetCalDueDate.Value.Year % 100; // Only care about last 2
                int month = dtLB_SetCalDueDate.Value.Month;
                int day = dtLB_SetCalDueDate.Value.Day;

                int retVal = LB_API2_Declarations.LB_SetCalDueDate(sn, year, month, day);
                if (retVal > 0)
                {
                    this.lblLB_SetCalDueDate.Text = MSG_SUCCESS;
                }
                else
                {
                    this.lblLB_SetCalDueDate.Text = MSG_FAILED;
                }
            }
            catch (Exception)
            {
                this.lblLB_SetCalDueDate.Text = MSG_FAILED;

            }
        }

        private void btnLB_GetCalDueDate_Click(object sender, System.EventArgs e)
        {
            try
            {
                string sn = currSN;
                int year = 0;
                int month = 0;
                int day = 0;

                int retVal = LB_API2_Declarations.LB_GetCalDueDate(sn, ref year, ref month, ref day);
                if (retVal > 0)
                {
                    // The year is padded to at least two digits, so a two-digit year such as 31
                    // with month 4 and day 9 shows as "04/09/31".
                    string retString = string.Format("{0:D2}/", month) + string.Format("{0:D2}/", day) + string.Format("{0:D2}", year);
                    this.lblLB_GetCalDueDate.Text = retString;
                }
                else
                {
                    this.lblLB_GetCalDueDate.Text = MSG_FAILED;
                }
            }
            catch (Exception)
            {
                this.lblLB_GetCalDueDate.Text = MSG_FAILED;

            }
        }

        private void btnLB_GetModelNumber_SN_Click(object sender, System.EventArgs e)
        {
            string sn = currSN;
            // Pre-set to MNUknwn so a defined enum value is there before the call writes its
            // result.
            LB_API2_Declarations.MODEL_NUMBER retMN = LB_API2_Declarations.MODEL_NUMBER.MNUknwn;
            try
            {
                int retVal = LB_API2_Declarations.LB_GetModelNumber_SN(sn, ref retMN);
                if (retVal >= 1)
                {
                    this.lblLB_GetModelNumber_SN.Text = retMN.ToString();
                }
                else
                {
                    this.lblLB_GetModelNumber_SN.Text = MSG_FAILED;
                }
            }
            catch (Exception)
            {
                this.lblLB_GetModelNumber_SN.Text = MSG_FAILED;

            }
        }

        private void btnLB_GetModelNumber_Idx_Click(object sender, System.EventArgs e)
        {
            int idx = currIdx ;
            LB_API2_Declarations.MODEL_NUMBER retMN = LB_API2_Declarations.MODEL_NUMBER.MNUknwn;

            int retVal = LB_API2_Declarations.LB_GetModelNumber_Idx(idx, ref retMN);
            if (retVal >= 1)
            {
                this.lblLB_GetModelNumber_Idx.Text = retMN.ToString();
            }
            else
            {
                this.lblLB_GetModelNumber_Idx.Text = MSG_FAILED;
            }
        }

        private void btnLB_GetSerNo_Idx_Click(object sender, System.EventArgs e)
        {
            try
            {

                ASCIIEncoding ae = new ASCIIEncoding();

                int idx = currIdx;
                // Six bytes match the six-character serial number length used by
                // btnLB_GetAddress_SN_Click.
                byte[] sn = new byte[6] ;

                // The buffer's first element is passed by reference so the native side writes the
                // serial number directly into the array.
                int retVal = LB_API2_Declarations.LB_GetSerNo_Idx(idx, ref sn[0]);
                if (retVal >= 1)
                    this.lblLB_GetSerNo_Idx.Text = ae.GetString(sn);
                else
                    this.lblLB_GetSerNo_Idx.Text = MSG_FAILED;
            }
            catch (Exception)
            {
                this.lblLB_GetSerNo_Idx.Text = MSG_FAILED;

            }

        }



        private void btnLB_GetSerNo_Addr_Click(object sender, System.EventArgs e)
        {
            try
            {

                ASCIIEncoding ae = new ASCIIEncoding();

                int addr = currAddr;
                byte[] sn = new byte[6];
                // Same six-byte buffer as btnLB_GetSerNo_Idx_Click, filled by address instead of
                // index.
                int retVal = LB_API2_Declarations.LB_GetSerNo_Addr(addr, ref sn[0]);
                this.lblLB_GetSerNo_Addr.Text = ae.GetString(sn);
                if (retVal >= 1)
                {
                    this.lblLB_GetSerNo_Addr.Text = ae.GetString(sn);
                }
                else
                {
                    this.lblLB_GetSerNo_Addr.Text = MSG_FAILED;
                }
            }
            catch (Exception)
            {
                this.lblLB_GetSerNo_Addr.Text = MSG_FAILED;
            }

        }

        private void btnLB_GetModelNumber_Addr_Click(object sender, System.EventArgs e)
        {
            try
            {
                int addr = currAddr;
                LB_API2_Declarations.MODEL_NUMBER retMN = LB_API2_Declarations.MODEL_NUMBER.MNUknwn;

                // Same lookup that the list selection handler makes for auto-fill, here shown in
                // its own label.
                int retVal = LB_API2_Declarations.LB_GetModelNumber_Addr(addr, ref retMN);
                if (retVal >= 1)
                {
                    this.lblLB_GetModelNumber_Addr.Text = retMN.ToString();
                }
                else
                {
                    this.lblLB_GetModelNumber_Addr.Text = MSG_FAILED;
                }
            }
            catch (Exception)
            {
                this.lblLB_GetModelNumber_Addr.Text = MSG_FAILED;

            }
        }

        private void btnLB_IsSensorConnected_SN_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Unlike most handlers, the serial number comes from this button's own text box,
                // not from currSN.
                string sn = txtLB_IsSensorConnected_SN.Text;

                // The return is a tri-state: 0 not connected, 1 connected, anything else a
                // failure. The conflict yes/no texts are reused as no/yes labels.
                switch (LB_API2_Declarations.LB_IsSensorConnected_SN(sn))
                {
                    case 0:
                        this.lblLB_IsSensorConnected_SN.Text = MSG_ADRESSCONFLICTEXISTS_FALSE;
                        break;
                    case 1:
                        this.lblLB_IsSensorConnected_SN.Text = MSG_ADRESSCONFLICTEXISTS_TRUE;
                        break;
                    default:
                        this.lblLB_IsSensorConnected_SN.Text = MSG_FAILED;
                        break;


                }
            }
            catch (Exception)
            {
                this.lblLB_IsSensorConnected_SN.Text = MSG_FAILED;

            }
        }

        private void btnLB_IsSensorConnected_Addr_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Takes the address from its own up-down control, not from currAddr.
                int addr = (Int32)udLB_IsSensorConnected_Addr.Value;
                switch (LB_API2_Declarations.LB_IsSensorConnected_Addr(addr))
                {
                    case 0:
                        this.lblLB_IsSensorConnected_Addr.Text = MSG_ADRESSCONFLICTEXISTS_FALSE;
                        break;
                    case 1:
                        this.lblLB_IsSensorConnected_Addr.Text = MSG_ADRESSCONFLICTEXISTS_TRUE;
                        break;
                    default:
                        this.lblLB_IsSensorConnected_Addr.Text = MSG_FAILED;
                        break;


                }
            }
            catch (Exception)
            {
                this.lblLB_IsSensorConnected_Addr.Text = MSG_FAILED;

            }
        }

        private void btnLB_InitializeSensor_Idx_Click(object sender, System.EventArgs e)
        {
            // The label is set and repainted before the call because the call runs on the UI
            // thread; without Refresh the "please wait" text would not be drawn until the handler
            // returned.
            this.lblLB_InitializeSensor_Idx.Text = MSG_PLEASE_WAIT;
            this.lblLB_InitializeSensor_Idx.Refresh();
            int retVal = LB_API2_Declarations.LB_InitializeSensor_Idx(currIdx);
            if (retVal >= 1)
                this.lblLB_InitializeSensor_Idx.Text = MSG_SUCCESS;
            else
                this.lblLB_InitializeSensor_Idx.Text = MSG_FAILED;
        }

        private void btnLB_InitializeSensor_Addr_Click(object sender, System.EventArgs e)
        {
            this.lblLB_InitializeSensor_Addr.Text = MSG_PLEASE_WAIT;
            this.lblLB_InitializeSensor_Addr.Refresh();
            // Same wait-then-call order as the index version, keyed by currAddr.
            int retVal = LB_API2_Declarations.LB_InitializeSensor_Addr(currAddr);
            if (retVal >= 1)
                this.lblLB_InitializeSensor_Addr.Text = MSG_SUCCESS;
            else
                this.lblLB_InitializeSensor_Addr.Text = MSG_FAILED;
        }

        private void btnLB_InitializeSensor_SN_Click(object sender, System.EventArgs e)
        {
            try
            {

                this.lblLB_InitializeSensor_SN.Text = MSG_PLEASE_WAIT;
                this.lblLB_InitializeSensor_SN.Refresh();
                // A null currSN throws and is reported as a failure through the catch, which the
                // index and address versions do not have.
                int retVal = LB_API2_Declarations.LB_InitializeSensor_SN(currSN);
                if (retVal >= 1)
                    this.lblLB_InitializeSensor_SN.Text = MSG_SUCCESS;
                else
                    this.lblLB_InitializeSensor_SN.Text = MSG_FAILED;
            }
            catch (Exception)
            {
                this.lblLB_InitializeSensor_SN.Text = MSG_FAILED;

            }

        }

        private void udIndex_ValueChanged(object sender, System.EventArgs e)
        {
            // Keeps currIdx in step with manual edits to the up-down, so later *_Idx calls use the
            // typed index.
            currIdx = (Int32)udIndex.Value;
        }

        private void txtSerNo_TextChanged(object sender, System.EventArgs e)
        {
            // Every edit to the text box replaces currSN, which also undoes any padding applied by
            // btnLB_GetAddress_SN_Click.
            currSN = txtSerNo.Text;
        }

        private void udAddress_ValueChanged(object sender, System.EventArgs e)
        {
            // Besides storing the address, the handler reads that sensor's power units into
            // CURR_UNITS so measurement labels use the right suffix. The call's return code is not
            // examined.
            currAddr = (Int32)udAddress.Value;
            LB_API2_Declarations.LB_GetMeasurementPowerUnits(currAddr, ref CURR_UNITS);
        }

        private void btnLB_SetFrequency_Click(object sender, System.EventArgs e)
        {
            try
            {
                int addr = currAddr;
                Double freq = Convert.ToDouble(txtLB_SetFrequency.Text);
                Int32 retVal = LB_API2_Declarations.LB_SetFrequency(addr, freq);

                if (retVal > 0)
                {
                    // On success the text box is rewritten with two decimals; "1000" becomes
                    // "1000.00".
                    txtLB_SetFrequency.Text = string.Format("{0:f}", freq);
                    this.lblLB_SetFrequency.Text = MSG_SUCCESS;
                }
                else
                {
                    // The failure text replaces the typed value, so the user must enter the
                    // frequency again.
                    txtLB_SetFrequency.Text = MSG_FAILED;
                    this.lblLB_SetFrequency.Text = MSG_FAILED;
                }
            }
            catch (Exception)
            {
                txtLB_SetFrequency.Text = MSG_FAILED;
                this.lblLB_SetFrequency.Text = MSG_FAILED;
            }
        }

        private void btnLB_GetFrequency_Click(object sender, System.EventArgs e)
        {
            int addr = currAddr;
            double currFreqInMHz_Temp = 0;
            int retVal = LB_API2_Declarations.LB_GetFrequency(addr, ref currFreqInMHz_Temp);
            if (retVal > 0)
            {
                // Shown with two decimals; the text box gets "-" on failure instead of an old
                // value.
                txtLB_GetFrequency.Text = string.Format("{0:f}", currFreqInMHz_Temp);
                this.lblLB_GetFrequency.Text = MSG_SUCCESS;
            }
            else
            {
                txtLB_GetFrequency.Text = "-";
                this.lblLB_GetFrequency.Text = MSG_FAILED;
            }

        }

        private void btnLB_SetMeasurementPowerUnits_Click(object sender, System.EventArgs e)
        {
            int addr = currAddr;
            // The combo box's SelectedIndex is cast straight to the enum, so item order must match
            // the enum's numeric values. With nothing selected, -1 gives a value outside the
            // defined members.
            LB_API2_Declarations.PWR_UNITS units = (LB_API2_Declarations.PWR_UNITS)cboLB_SetMeasurementPowerUnits.SelectedIndex;

            Int32 retVal = LB_API2_Declarations.LB_SetMeasurementPowerUnits(addr, units);
            if (retVal > 0)
            {
                // The cached units change only after the sensor accepts them, so CURR_UNITS keeps
                // matching the sensor on failure.
                CURR_UNITS = units;
                this.lblLB_SetMeasurementPowerUnits.Text = MSG_SUCCESS;
            }
            else
            {
                this.lblLB_SetMeasurementPowerUnits.Text = MSG_FAILED;
            }

        }

        private void btnLB_GetMeasurementPowerUnits_Click(object sender, System.EventArgs e)
        {
            int addr = currAddr;
            LB_API2_Declarations.PWR_UNITS units = LB_API2_Declarations.PWR_UNITS.DBM;

            Int32 retVal = LB_API2_Declarations.LB_GetMeasurementPowerUnits(addr, ref units);
            if (retVal > 0)
            {
                this.lblLB_GetMeasurementPowerUnits.Text = "Units = " + units.ToString();
                // Reading the units also refreshes the cache, so later readings use the sensor's
                // actual units.
                CURR_UNITS = units;
            }
            else
            {
                this.lblLB_GetMeasurementPowerUnits.Text = MSG_FAILED;
            }

        }

        private void btnLB_SetAverages_Click(object sender, System.EventArgs e)
        {
            try
            {
                int addr = currAddr;
                // Convert.ToInt32 throws on non-numeric or out-of-range text, and the catch then
                // writes the failure text into both the text box and the label.
                int averageIN = Convert.ToInt32(txtLB_SetAverages.Text);

                Int32 retVal = LB_API2_Declarations.LB_SetAverages(addr, averageIN);
                if (retVal > 0)
                {
                    // Rewrites the accepted value in plain digits, so " 16 " shows as "16".
                    txtLB_SetAverages.Text = string.Format("{0:D}", averageIN);
                    this.lblLB_SetAverages.Text = MSG_SUCCESS;
                }
                else
                {
                    this.lblLB_SetAverages.Text = MSG_FAILED;
                }
            }
            catch (Exception)
            {
                this.txtLB_SetAverages.Text = MSG_FAILED;
                this.lblLB_SetAverages.Text = MSG_FAILED;
            }

        }



        /// <summary>
        /// Takes one CW reading from the sensor at currAddr and writes it to lblLB_MeasureCW using
        /// the units cached in CURR_UNITS. The ckCWPF box chooses between the plain call and the
        /// pass/fail call.
        /// </summary>
        private void MeasCW()
        {
            int addr = currAddr;

            int retVal = 0;
            // Starts as NO_DETERMINATION so a defined value is present even on the plain path,
            // where the call never writes it.
            LB_API2_Declarations.PASS_FAIL_RESULT pass_fail = LB_API2_Declarations.PASS_FAIL_RESULT.NO_DETERMINATION;
            double val = 0;

            if (ckCWPF.Checked)
            retVal = LB_API2_Declarations.LB_MeasureCW_PF(addr, ref val, ref pass_fail);
            else
            retVal = LB_API2_Declarations.LB_MeasureCW(addr, ref val);

            if (retVal > 0)
            {
                // Logarithmic units use fixed-point with two decimals, such as "-12.35 dBm". Volts
                // and watts use scientific notation, so 0.00123 W shows as "1.230000E-003 W". A
                // CURR_UNITS value outside these cases leaves the label text unchanged.
                switch (CURR_UNITS)
                {
                    case LB_API2_Declarations.PWR_UNITS.DBKW:
                        this.lblLB_MeasureCW.Text = string.Format("{0:F} dBkW", val);
                        break;
                    case LB_API2_Declarations.PWR_UNITS.DBM:
                        this.lblLB_MeasureCW.Text = string.Format("{0:F} dBm", val);
                        break;
                    case LB_API2_Declarations.PWR_UNITS.DBREL:
                        this.lblLB_MeasureCW.Text = string.Format("{0:F} dB (rel)", val);
                        break;
                    case LB_API2_Declarations.PWR_UNITS.DBUV:
                        this.lblLB_MeasureCW.Text = string.Format("{0:F} dBuV", val);
                        break;
                    case LB_API2_Declarations.PWR_UNITS.DBW:
                        this.lblLB_MeasureCW.Text = string.Format("{0:F} dBW", val);
                        break;
                    case LB_API2_Declarations.PWR_UNITS.V:
                        this.lblLB_MeasureCW.Text = string.Format("{0:E} V", val);
                        break;
                    case LB_API2_Declarations.PWR_UNITS.W:
                        this.lblLB_MeasureCW.Text = string.Format("{0:E} W", val);
                        break;
                }

                // The pass/fail result is appended only when the pass/fail call was used, so on
                // the plain path the default value is never shown.
                if (ckCWPF.Checked)
                    this.lblLB_MeasureCW.Text += " - " + pass_fail.ToString();

            }
            else
            {
                this.lblLB_MeasureCW.Text = MSG_FAILED;
            }
        }

        /// <summary>
        /// Takes one pulse reading (pulse, peak, CW power and duty cycle) from the sensor at
        /// currAddr and writes all four to lblLB_MeasurePulse in the cached units. The ckPulsePF
        /// box chooses the pass/fail variant.
        /// </summary>
        private void MeasPulse()
        {
            int addr = currAddr;

            int retVal = 0;
            LB_API2_Declarations.PASS_FAIL_RESULT pass_fail = LB_API2_Declarations.PASS_FAIL_RESULT.NO_DETERMINATION;

            double val_pulse = 0, val_peak = 0, val_cw = 0, val_dc = 0;

            if (ckPulsePF.Checked)
                retVal = LB_API2_Declarations.LB_MeasurePulse_PF(addr, ref val_pulse, ref val_peak, ref val_cw, ref val_dc, ref pass_fail);
            else
                retVal = LB_API2_Declarations.LB_MeasurePulse(addr, ref val_pulse, ref val_peak, ref val_cw, ref val_dc);


            if (retVal > 0)
            {
                // Duty cycle is multiplied by 100 to show it as a percentage in every case; 0.25
                // shows as "25.00%". Only the three power values take the unit suffix and the
                // fixed or scientific format.
                switch (CURR_UNITS)
                {
                    case LB_API2_Declarations.PWR_UNITS.DBKW:
                        this.lblLB_MeasurePulse.Text = string.Format("Pulse={0:F} dBkW,  Peak={1:F} dBkW, CW={2:F} dBkW, DC={3:F}%,", val_pulse, val_peak, val_cw, val_dc * 100.0);
                        break;
                    case LB_API2_Declarations.PWR_UNITS.DBM:
                        this.lblLB_MeasurePulse.Text = string.Format("Pulse={0:F} dBm,  Peak={1:F} dBm, CW={2:F} dBm, DC={3:F}%,", val_pulse, val_peak, val_cw, val_dc * 100.0);
                        break;
                    case LB_API2_Declarations.PWR_UNITS.DBREL:
                        this.lblLB_MeasurePulse.Text = string.Format("Pulse={0:F} dB,  Peak={1:F} dB, CW={2:F} dB, DC={3:F}%,", val_pulse, val_peak, val_cw, val_dc * 100.0);
                        break;
                    case LB_API2_Declarations.PWR_UNITS.DBUV:
                        this.lblLB_MeasurePulse.Text = string.Format("Pulse={0:F} dBuV,  Peak={1:F} dBuV, CW={2:F} dBuV, DC={3:F}%,", val_pulse, val_peak, val_cw, val_dc * 100.0);
                        break;
                    case LB_API2_Declarations.PWR_UNITS.DBW:
                        this.lblLB_MeasurePulse.Text = string.Format("Pulse={0:F} dBW,  Peak={1:F} dBW, CW={2:F} dBW, DC={3:F}%,", val_pulse, val_peak, val_cw, val_dc * 100.0);
                        break;
                    case LB_API2_Declarations.PWR_UNITS.V:
                        this.lblLB_MeasurePulse.Text = string.Format("Pulse={0:E} V,  Peak={1:E} V, CW={2:E} V, DC={3:F}%,", val_pulse, val_peak, val_cw, val_dc * 100.0);
                        break;
                    case LB_API2_Declarations.PWR_UNITS.W:
                        this.lblLB_MeasurePulse.Text = string.Format("Pulse={0:E} W,  Peak={1:E} W, CW={2:E} W, DC={3:F}%,", val_pulse, val_peak, val_cw, val_dc * 100.0);
                        break;

                }

                // As in MeasCW, the pass/fail text is added only on the pass/fail path.
                if (ckPulsePF.Checked)
                    this.lblLB_MeasurePulse.Text += " - " + pass_fail.ToString() ;
            }
            else
            {
                this.lblLB_MeasurePulse.Text = MSG_FAILED;
            }

        }

    }//End RgrTest class definition
}//End namespace
