/*
 * Button, check-box and timer handlers that configure and query the device at the address in
 * currAddr through static calls on LB_API2_Declarations, showing each outcome in a label. Each
 * handler turns control values into call arguments: NumericUpDown decimals become double or int,
 * and combo box SelectedIndex values are cast to enums. It then treats a positive return as
 * success and writes MSG_SUCCESS, MSG_FAILED or a formatted reading. Getters pass pre-initialized
 * ref locals that the call overwrites. The measure buttons initialize the device and then measure
 * once. The check boxes start timers that repeat the measurement without that initialize step. The
 * pulse reference and response handlers run a read, edit-in-dialog and write sequence, and the
 * pulse reference handler also reads the values back to confirm them.
 */
using System;
using System.Windows.Forms;

namespace BelriLia
{
    public partial class RgrTest_Tabbed : Form
    {
        /// <summary>
        /// Reads the averaging count and shows it in the text box. Any result above zero counts as
        /// success. On failure only the status label changes, so the text box keeps whatever it
        /// showed before.
        /// </summary>
        private void btnLB_GetAverages_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            // C# requires a ref argument to be definitely assigned, so the value starts at 1. On
            // success the call's output replaces it.
            int avgVal = 1;
            if (LB_API2_Declarations.LB_GetAverages(address, ref avgVal) > 0)
            {
                // "{0:D}" prints the plain integer with no separators, so 64 shows as "64".
                txtLB_GetAverages.Text = String.Format("{0:D}", avgVal);
                lblLB_GetAverages.Text = MSG_SUCCESS;
            }
            else
            {
                lblLB_GetAverages.Text = MSG_FAILED;
            }
        }

        /// <summary>
        /// Initializes the device at currAddr, then takes one CW measurement through MeasCW, which
        /// writes its own output. Initialization counts as done for any result of 1 or more.
        /// </summary>
        private void btnLB_MeasureCW_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            
            lblLB_MeasureCW.Text = MSG_PLEASE_WAIT;
            // Refresh repaints the label at once. The initialize call then blocks the UI thread,
            // and without the repaint the wait message would not appear until the handler
            // returned.
            lblLB_MeasureCW.Refresh();

            int rslt = LB_API2_Declarations.LB_InitializeSensor_Addr(address);
            if (rslt >= 1)
            {
                MeasCW();
            }
            else
                lblLB_MeasureCW.Text = MSG_FAILED;
            
        }

        /// <summary>
        /// Same initialize-then-measure sequence as the CW button, ending in one MeasPulse call.
        /// </summary>
        private void btnLB_MeasurePulse_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            
            lblLB_MeasurePulse.Text = MSG_PLEASE_WAIT;
            lblLB_MeasurePulse.Refresh();

            int rslt = LB_API2_Declarations.LB_InitializeSensor_Addr(address);
            if (rslt >= 1)
            {
                MeasPulse();
            }
            else
                lblLB_MeasurePulse.Text = MSG_FAILED;
         }

        /// <summary>
        /// Sets the limit-checking style from the combo box. The catch turns any exception raised
        /// during the call into the failed message instead of letting it escape the click handler.
        /// </summary>
        private void btnLB_SetLimitEnabled_Click(object sender, EventArgs e)
        {
            try
            {
                // The combo index is cast straight to LIMIT_STYLE, so the combo items must follow
                // the enum's numeric order. An index of -1 (nothing selected) becomes the value -1
                // rather than raising an error.
                LB_API2_Declarations.LIMIT_STYLE limitStyle = (LB_API2_Declarations.LIMIT_STYLE)cboLB_SetLimitEnabled_State.SelectedIndex;

                int rslt = LB_API2_Declarations.LB_SetLimitEnabled(currAddr, limitStyle);
                if (rslt > 0)
                    lblLB_SetLimitEnabled_Rslt.Text = MSG_SUCCESS;
                else
                    lblLB_SetLimitEnabled_Rslt.Text = MSG_FAILED;
            }
            catch (Exception)
            {
                lblLB_SetLimitEnabled_Rslt.Text = MSG_FAILED;
            }

        }

        /// <summary>
        /// Reads the limit style back. Enum ToString shows the member name, or the bare number if
        /// the device returns a value the enum does not name.
        /// </summary>
        private void btnLB_GetLimitEnabled_Click(object sender, EventArgs e)
        {
            try
            {
                // new on an enum yields its zero value. It is only there to satisfy the ref
                // assignment rule before the call.
                LB_API2_Declarations.LIMIT_STYLE limitStyle = new LB_API2_Declarations.LIMIT_STYLE();                

                int rslt = LB_API2_Declarations.LB_GetLimitEnabled(currAddr, ref limitStyle);
                if (rslt > 0)
                {
                    lblLB_GetLimitEnabled_State.Text = limitStyle.ToString();
                    lblLB_GetLimitEnabled_Rslt.Text = MSG_SUCCESS;
                }
                else
                    lblLB_GetLimitEnabled_Rslt.Text = MSG_FAILED;
            }
            catch (Exception)
            {
                lblLB_GetLimitEnabled_Rslt.Text = MSG_FAILED;
            }
        }

        /// <summary>
        /// Each tick calls MeasCW directly. Unlike the button, no initialize step runs first.
        /// </summary>
        private void tmrLB_MeasureCW_Tick(object sender, EventArgs e)
        {
            
            MeasCW();

        }

        /// <summary>
        /// Each tick calls MeasPulse directly, with no initialize step before it.
        /// </summary>
        private void tmrLB_MeasurePulse_Tick(object sender, EventArgs e)
        {
            
            MeasPulse();
        }

        private void cbLB_MeasureCW_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the box starts periodic CW measurements and clearing it stops them.
            tmrLB_MeasureCW.Enabled = cbLB_MeasureCW.Checked;
        }

        private void cbLB_MeasurePulse_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the box starts periodic pulse measurements and clearing it stops them.
            tmrLB_MeasurePulse.Enabled = cbLB_MeasurePulse.Checked;

        }

        /// <summary>
        /// Writes a single-sided limit. The value comes from the up-down control, the units are
        /// fixed to dBm, and the rule comes from the combo index cast to SS_RULE, so the combo
        /// items must match that enum's order.
        /// </summary>
        private void btnSetSingleSidedLimit_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            // NumericUpDown.Value is a decimal, so it needs an explicit cast to double.
            double limit = (double)udSetSingleSidedLimit.Value;
            LB_API2_Declarations.PWR_UNITS Units = LB_API2_Declarations.PWR_UNITS.DBM;
            LB_API2_Declarations.SS_RULE ssRule = (LB_API2_Declarations.SS_RULE)cboSetSingleSidedLimit_Rule.SelectedIndex;

            int rslt = LB_API2_Declarations.LB_SetSingleSidedLimit(address,limit,Units,ssRule);
            if (rslt > 0)
            {
                lblSetSingleSidedLimit.Text = MSG_SUCCESS;
            }
            else
            {
                lblSetSingleSidedLimit.Text = MSG_FAILED;
            }
        }

        /// <summary>
        /// Reads the single-sided limit. Units and rule are whatever the device reports, so the
        /// display can show units other than the DBM used when setting. On success the formatted
        /// reading stands in for MSG_SUCCESS.
        /// </summary>
        private void btnLB_GetSingleSidedLimit_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            double limit = 0.0;
            // These starting values only satisfy the ref rule; the call overwrites them.
            LB_API2_Declarations.PWR_UNITS units = LB_API2_Declarations.PWR_UNITS.DBM;
            LB_API2_Declarations.SS_RULE ssRule = LB_API2_Declarations.SS_RULE.PASS_GT;

            int rslt = LB_API2_Declarations.LB_GetSingleSidedLimit(address, ref limit, ref units, ref ssRule);
            if (rslt > 0)
            {
                // Example: limit -3.456, DBM, PASS_GT gives "-3.46 DBM:  PASS_GT", since F2 rounds
                // to two decimals.
                lblGetSingleSidedLimit.Text = String.Format("{0:F2} ", limit) + units.ToString() + ":  " + ssRule.ToString();
                
            }
            else
            {
                lblGetSingleSidedLimit.Text = MSG_FAILED;
            }
        }

        /// <summary>
        /// Writes lower and upper limits in dBm with a DS_RULE taken from the combo index. The two
        /// values go to the device as entered, with no ordering check here.
        /// </summary>
        private void btnSetDoubleSidedLimit_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            double lower = (double)udLB_SetDoubleSidedLimit_Lower.Value;
            double upper = (double)udLB_SetDoubleSidedLimit_Upper.Value;
            LB_API2_Declarations.PWR_UNITS Units = LB_API2_Declarations.PWR_UNITS.DBM;
            LB_API2_Declarations.DS_RULE dsRule = (LB_API2_Declarations.DS_RULE)cboLB_SetDoubleSidedLimit_Rule.SelectedIndex;

            int rslt = LB_API2_Declarations.LB_SetDoubleSidedLimit(address, lower, upper, Units, dsRule);
            if (rslt > 0)
            {
                lblLB_SetDoubleSidedLimit.Text = MSG_SUCCESS;
            }
            else
            {
                lblLB_SetDoubleSidedLimit.Text = MSG_FAILED;
            }
        }

        /// <summary>
        /// Reads both limits with their units and rule as the device reports them. Example: lower
        /// -10, upper 5.5, DBM, PASS_BETWEEN_EXC shows "LL: -10.00  UL: 5.50  DBM  :
        /// PASS_BETWEEN_EXC".
        /// </summary>
        private void btnGetDoubleSidedLimit_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            double lower = 0;
            double upper = 0;
            LB_API2_Declarations.PWR_UNITS Units = LB_API2_Declarations.PWR_UNITS.DBM;
            LB_API2_Declarations.DS_RULE dsRule = LB_API2_Declarations.DS_RULE.PASS_BETWEEN_EXC;

            int rslt = LB_API2_Declarations.LB_GetDoubleSidedLimit(address, ref lower, ref upper, ref Units, ref dsRule);
            if (rslt > 0)
            {
                lblGetDoubleSidedLimit.Text = "LL: " + String.Format("{0:F2}",  lower) + "  UL: " + String.Format("{0:F2}",  upper) + "  " + Units.ToString() + "  : " + dsRule.ToString();               
                lblGetDoubleSidedLimit_Rslt.Text = MSG_SUCCESS;
            }
            else
            {
                // Resetting the value label to "-" keeps an earlier successful reading from
                // sitting beside the failed message.
                lblGetDoubleSidedLimit.Text = "-";
                lblGetDoubleSidedLimit_Rslt.Text = MSG_FAILED;
            }
        }

        /// <summary>
        /// Feature setters all follow this shape: SelectedIndex is cast to FEATURE_STATE, so the
        /// combo items must be listed in the enum's numeric order.
        /// </summary>
        private void btnLB_SetAntiAliasing_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            LB_API2_Declarations.FEATURE_STATE featureState = (LB_API2_Declarations.FEATURE_STATE)cboLB_SetAntiAliasing.SelectedIndex;
            
            
            int rslt = LB_API2_Declarations.LB_SetAntiAliasingEnabled(address, featureState);
            if (rslt > 0)
            {
                lblLB_SetAntiAliasing.Text = MSG_SUCCESS;
            }
            else
            {
                lblLB_SetAntiAliasing.Text = MSG_FAILED;
            }

        }

        /// <summary>
        /// Feature getters all follow this shape: ST_OFF is only a ref placeholder. On success the
        /// returned state name is followed by the literal ": Success" rather than MSG_SUCCESS.
        /// </summary>
        private void btnLB_GetAntiAliasing_Click(object sender, EventArgs e)
        {
            int address = currAddr;
                                                
            LB_API2_Declarations.FEATURE_STATE featureState = LB_API2_Declarations.FEATURE_STATE.ST_OFF;

            
            int rslt = LB_API2_Declarations.LB_GetAntiAliasingEnabled(address, ref featureState);
            if (rslt > 0)
            {                
                  lblLB_GetAntiAliasing.Text = featureState.ToString() + ": Success";
                
            }
            else
            {
                lblLB_GetAntiAliasing.Text = MSG_FAILED;
            }

        }

        /// <summary>
        /// Sets the auto-pulse feature state from the combo index.
        /// </summary>
        private void btnSetAutoPulseEnabled_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            LB_API2_Declarations.FEATURE_STATE featureState = (LB_API2_Declarations.FEATURE_STATE)cboSetAutoPulseEnabled.SelectedIndex;

            int rslt = LB_API2_Declarations.LB_SetAutoPulseEnabled(address, featureState);
            if (rslt > 0)
            {
                lblSetAutoPulseEnabled.Text = MSG_SUCCESS;
            }
            else
            {
                lblSetAutoPulseEnabled.Text = MSG_FAILED;
            }
        }

        /// <summary>
        /// Reads the auto-pulse state. On failure the label shows only MSG_FAILED, so no state is
        /// displayed.
        /// </summary>
        private void btnGetAutoPulseEnabled_Click(object sender, EventArgs e)
        {
            int address = currAddr;
          
            LB_API2_Declarations.FEATURE_STATE featureState = LB_API2_Declarations.FEATURE_STATE.ST_OFF;

            int rslt = LB_API2_Declarations.LB_GetAutoPulseEnabled(address, ref featureState);
            if (rslt > 0)
            {
                lblGetAutoPulseEnabled.Text = featureState.ToString() + ": Success";
                
            }
            else
            {
                lblGetAutoPulseEnabled.Text = MSG_FAILED;
            }
        }

        /// <summary>
        /// Sends the pulse criteria threshold as a double from the up-down control. Unlike the
        /// limit and reference calls, no units argument goes with it.
        /// </summary>
        private void btnLB_SetPulseCriteria_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            double threshold = (double)udLB_SetPulseCriteria.Value;
            int rslt = LB_API2_Declarations.LB_SetPulseCriteria(address, threshold);

            if (rslt > 0)
                lblLB_SetPulseCriteria.Text = MSG_SUCCESS;
            else
                lblLB_SetPulseCriteria.Text = MSG_FAILED;
        }

        private void btnLB_GetPulseCriteria_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            double threshold = 0;
            int rslt = LB_API2_Declarations.LB_GetPulseCriteria(address, ref threshold);

            // Example: 12.5 shows as "12.500 : " followed by MSG_SUCCESS.
            if (rslt > 0)
                lblLB_GetPulseCriteria.Text = String.Format("{0:F3} : ",  threshold) + MSG_SUCCESS;
            else
                lblLB_GetPulseCriteria.Text = MSG_FAILED;       
        }

        /// <summary>
        /// Sets the duty-cycle feature state from the combo index.
        /// </summary>
        private void btnSetDutyCycleEnabled_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            LB_API2_Declarations.FEATURE_STATE featureState = (LB_API2_Declarations.FEATURE_STATE)cboSetDutyCycleEnabled.SelectedIndex;

            int rslt = LB_API2_Declarations.LB_SetDutyCycleEnabled(address, featureState);
            if (rslt > 0)
            {
                lblSetDutyCycleEnabled.Text = MSG_SUCCESS;
            }
            else
            {
                lblSetDutyCycleEnabled.Text = MSG_FAILED;
            }
        }

        /// <summary>
        /// Reads the duty-cycle feature state and shows its enum name.
        /// </summary>
        private void btnGetDutyCycleEnabled_Click(object sender, EventArgs e)
        {
            int address = currAddr;

            LB_API2_Declarations.FEATURE_STATE featureState = LB_API2_Declarations.FEATURE_STATE.ST_OFF;

            int rslt = LB_API2_Declarations.LB_GetDutyCycleEnabled(address, ref featureState);
            if (rslt > 0)
            {
                lblGetDutyCycleEnabled.Text = featureState.ToString() + ": Success";

            }
            else
            {
                lblGetDutyCycleEnabled.Text = MSG_FAILED;
            }
        }

        /// <summary>
        /// Sends the duty cycle value from the up-down control as a double.
        /// </summary>
        private void btnSetDutyCyclePerCent_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            double dutycycle = (double)udSetDutyCyclePerCent.Value;
            int rslt = LB_API2_Declarations.LB_SetDutyCyclePerCent(address, dutycycle);

            if (rslt > 0)
                lblSetDutyCyclePerCent.Text = MSG_SUCCESS;
            else
                lblSetDutyCyclePerCent.Text = MSG_FAILED;
        }

        private void btnGetDutyCyclePerCent_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            double dutycycle = 0;
            int rslt = LB_API2_Declarations.LB_GetDutyCyclePerCent(address, ref dutycycle);

            // The "%" sits outside the braces, so it is literal text. Example: 25 shows "25.000%
            // :" with MSG_SUCCESS appended directly after it.
            if (rslt > 0)
                lblGetDutyCyclePerCent.Text = String.Format("{0:F3}% :", dutycycle) + MSG_SUCCESS;
            else
                lblGetDutyCyclePerCent.Text = MSG_FAILED;
        }

        /// <summary>
        /// Sets the offset feature state from the combo index.
        /// </summary>
        private void btnLB_SetOffsetEnabled_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            LB_API2_Declarations.FEATURE_STATE featureState = (LB_API2_Declarations.FEATURE_STATE)cboLB_SetOffsetEnabled.SelectedIndex;

            int rslt = LB_API2_Declarations.LB_SetOffsetEnabled(address, featureState);
            if (rslt > 0)
            {
                lblLB_SetOffsetEnabled.Text = MSG_SUCCESS;
            }
            else
            {
                lblLB_SetOffsetEnabled.Text = MSG_FAILED;
            }
        }

        /// <summary>
        /// Reads the offset feature state and shows its enum name.
        /// </summary>
        private void btnLB_GetOffsetEnabled_Click(object sender, EventArgs e)
        {
            int address = currAddr;

            LB_API2_Declarations.FEATURE_STATE featureState = LB_API2_Declarations.FEATURE_STATE.ST_OFF;

            int rslt = LB_API2_Declarations.LB_GetOffsetEnabled(address, ref featureState);
            if (rslt > 0)
            {
                lblLB_GetOffsetEnabled.Text = featureState.ToString() + ": Success";

            }
            else
            {
                lblLB_GetOffsetEnabled.Text = MSG_FAILED;
            }
        }

        /// <summary>
        /// Sends the offset value from the up-down control as a double, with no units argument.
        /// </summary>
        private void btnLB_SetOffset_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            double offset = (double)udLB_SetOffset.Value;
            int rslt = LB_API2_Declarations.LB_SetOffset(address, offset);

            if (rslt > 0)
                lblLB_SetOffset.Text = MSG_SUCCESS;
            else
                lblLB_SetOffset.Text = MSG_FAILED;
        }

        private void btnLB_GetOffset_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            double offset = 0;
            int rslt = LB_API2_Declarations.LB_GetOffset(address, ref offset);

            // Example: 0.25 shows "0.250 dB :" followed by MSG_SUCCESS. The "dB" suffix is fixed
            // text and does not come from the device.
            if (rslt > 0)
                lblLB_GetOffset.Text = String.Format("{0:F3} dB :",  offset) + MSG_SUCCESS;
            else
                lblLB_GetOffset.Text = MSG_FAILED;
        }

        /// <summary>
        /// Sets the CW reference from the up-down control, always in dBm.
        /// </summary>
        private void btnLB_SetCWReference_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            double reference = (double)udLB_SetCWReference.Value;
            LB_API2_Declarations.PWR_UNITS Units = LB_API2_Declarations.PWR_UNITS.DBM;

            int rslt = LB_API2_Declarations.LB_SetCWReference(address, reference, Units);
            if (rslt > 0)
                lblLB_SetCWReference.Text = MSG_SUCCESS;
            else
                lblLB_SetCWReference.Text = MSG_FAILED;
        }

        /// <summary>
        /// Reads the CW reference with the units the device reports. Example: -20, DBM shows
        /// "-20.000 DBM: Success".
        /// </summary>
        private void btnLB_GetCWReference_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            double reference = 0;
            LB_API2_Declarations.PWR_UNITS Units = LB_API2_Declarations.PWR_UNITS.DBM;

            int rslt = LB_API2_Declarations.LB_GetCWReference(address, ref reference, ref Units);
            if (rslt > 0)
                lblLB_GetCWReference.Text = String.Format("{0:F3} ",reference) + Units.ToString() + ": Success";
            else
                lblLB_GetCWReference.Text = MSG_FAILED;
        }

        /// <summary>
        /// Runs five steps in order: read the current pulse reference values, show them in a dialog
        /// for editing, write the edited values, read them back, and compare. Each early return
        /// leaves a step-specific message in the label.
        /// </summary>
        private void btnLB_SetPulseReference_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            
            double pulse = 0;
            double peak = 0;
            double avg = 0;
            double dcRef = 0;
            // Units is passed by ref to the first read, so after that call it holds the units the
            // device reported. That value, not necessarily DBM, is what the write and the final
            // comparison use.
            LB_API2_Declarations.PWR_UNITS Units = LB_API2_Declarations.PWR_UNITS.DBM;

            //1. get current
            int rslt = LB_API2_Declarations.LB_GetPulseReference(address, ref pulse, ref peak, ref avg, ref dcRef, ref Units);
            // Only a negative result stops here. Zero and positive results both continue, unlike
            // the greater-than-zero checks in most other handlers.
            if (rslt < 0)
            {
                lblLB_SetPulseReference.Text = "Error on get...";
                return ;
            }

            //2. set up dialog w/ currents
            RgrTst_SetPulseRef frm =  new RgrTst_SetPulseRef();
            // The dialog receives the current values as its starting input, along with the device
            // address.
            frm.Addr = address;
            frm.Pulse = pulse;
            frm.Peak = peak;
            frm.Avg = avg;
            frm.DCRef = dcRef;
            // ShowDialog blocks until the dialog closes, so the property reads below see the
            // user's final values.
            frm.ShowDialog();

            // Only Cancel aborts. Any other DialogResult goes on to the write with whatever values
            // the dialog holds.
            if (frm.DialogResult == DialogResult.Cancel)
            {
                lblLB_SetPulseReference.Text = "Cancelled";
                return;
            }


            //3. get dialog input and call write
            pulse = frm.Pulse;
            peak = frm.Peak;
            avg = frm.Avg;
            dcRef = frm.DCRef;
            
            // The write is sent in the units obtained from the first read.
            rslt = LB_API2_Declarations.LB_SetPulseReference(address, pulse, peak, avg, dcRef,Units);
            if (rslt < 0)
            {
                lblLB_SetPulseReference.Text = "Error on set...";
                return ;
            }

            //4. get again and compare
            double tpulse = 0, tpeak = 0, tavg = 0, tdcRef = 0;
            LB_API2_Declarations.PWR_UNITS tUnits = LB_API2_Declarations.PWR_UNITS.DBM;
            // The values are read back into separate locals so the written ones stay intact. The
            // report compares all four values and the units with exact equality, so any difference
            // in the read-back, down to the last digit of a double, shows as MSG_FAILED.
            rslt = LB_API2_Declarations.LB_GetPulseReference(address, ref tpulse, ref tpeak, ref tavg, ref tdcRef, ref tUnits);
            if (rslt < 0)
            {
                // As with the first read, only a negative result stops here.
                lblLB_SetPulseReference.Text = "Error on get check...";
                return ;
            }
            
            //5. report
            if  (  (tUnits == Units) 
                && (tpulse == pulse)
                && (tpeak == peak)
                && (tdcRef == dcRef)    
                && (tavg == avg) )
                lblLB_SetPulseReference.Text = MSG_SUCCESS;
            else
                lblLB_SetPulseReference.Text = MSG_FAILED;
            

        }

        /// <summary>
        /// Reads the response table into a fixed array, lets the user edit it in a dialog, and
        /// writes the result back. Unlike the pulse reference handler, nothing is read back
        /// afterwards.
        /// </summary>
        private void btnLB_SetResponse_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            // The array has 201 slots. Each call receives the first element by reference, which
            // gives it the start of the array.
            LB_API2_Declarations.ResponsePoints[] points = new LB_API2_Declarations.ResponsePoints[201];
            // num starts as the array's capacity, 201, and is passed by ref to the read.
            int num = 201;

            //1. get current
            int rslt = LB_API2_Declarations.LB_GetResponse(address, ref points[0], ref num);

            //2. set up dialog w/ currents
            RgrTst_SetGetResponse frm = new RgrTst_SetGetResponse();
            // The dialog receives the same array instance. The read result is not checked, so the
            // dialog opens whatever the read returned.
            frm.Response= points;
            frm.ShowDialog();

            // Only OK proceeds and any other result counts as cancelled. This is the reverse of
            // the pulse reference handler, which proceeds on anything but Cancel.
            if (frm.DialogResult == DialogResult.OK)
            {
                points = frm.Response;
                // numPts from the dialog becomes the count passed to the write, so the dialog
                // decides how many points of the array are sent.
                num = frm.numPts;
            }
            else
            {
                lblLB_SetResponse.Text = "Cancelled";
                return;
            }

            

            //3. get dialog input and call write
            rslt = LB_API2_Declarations.LB_SetResponse(address, ref points[0], num);
            // Success here depends only on the write's result; the earlier read plays no part.
            if (rslt > 0)
                lblLB_SetResponse.Text = MSG_SUCCESS;
            else
                lblLB_SetResponse.Text = MSG_FAILED;

        }

        /// <summary>
        /// Sets the response feature state from the combo index.
        /// </summary>
        private void btnLB_SetResponseEnabled_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            LB_API2_Declarations.FEATURE_STATE featureState = (LB_API2_Declarations.FEATURE_STATE)cboLB_SetResponseEnabled.SelectedIndex;

            int rslt = LB_API2_Declarations.LB_SetResponseEnabled(address, featureState);
            if (rslt > 0)
            {
                lblLB_SetResponseEnabled.Text = MSG_SUCCESS;
            }
            else
            {
                lblLB_SetResponseEnabled.Text = MSG_FAILED;
            }
        }

        /// <summary>
        /// Reads the response feature state and shows its enum name.
        /// </summary>
        private void btnLB_GetResponseEnabled_Click(object sender, EventArgs e)
        {
            int address = currAddr;

            LB_API2_Declarations.FEATURE_STATE featureState = LB_API2_Declarations.FEATURE_STATE.ST_OFF;

            int rslt = LB_API2_Declarations.LB_GetResponseEnabled(address, ref featureState);
            if (rslt > 0)
            {
                lblLB_GetResponseEnabled.Text = featureState.ToString() + ": Success";

            }
            else
            {
                lblLB_GetResponseEnabled.Text = MSG_FAILED;
            }
        }

        /// <summary>
        /// Sets the TTL trigger input feature state from the combo index.
        /// </summary>
        private void btnSetTTLTriggerInEnabled_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            LB_API2_Declarations.FEATURE_STATE featureState = (LB_API2_Declarations.FEATURE_STATE)cboSetTTLTriggerInEnabled.SelectedIndex;

            int rslt = LB_API2_Declarations.LB_SetTTLTriggerInEnabled(address, featureState);
            if (rslt > 0)
            {
                lblSetTTLTriggerInEnabled.Text = MSG_SUCCESS;
            }
            else
            {
                lblSetTTLTriggerInEnabled.Text = MSG_FAILED;
            }
        }

        /// <summary>
        /// Reads the TTL trigger input feature state.
        /// </summary>
        private void btnGetTTLTriggerInEnabled_Click(object sender, EventArgs e)
        {
            int address = currAddr;

            LB_API2_Declarations.FEATURE_STATE featureState = LB_API2_Declarations.FEATURE_STATE.ST_OFF;

            int rslt = LB_API2_Declarations.LB_GetTTLTriggerInEnabled(address, ref featureState);
            if (rslt > 0)
            {
                lblGetTTLTriggerInEnabled.Text = featureState.ToString() + ": Success";

            }
            else
            {
                lblGetTTLTriggerInEnabled.Text = MSG_FAILED;
            }
        }

        /// <summary>
        /// Sends the input inversion setting as a FEATURE_STATE, so the same enum carries the
        /// inverted flag.
        /// </summary>
        private void btnSetTTLTriggerInInverted_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            LB_API2_Declarations.FEATURE_STATE featureState = (LB_API2_Declarations.FEATURE_STATE)cboSetTTLTriggerInInverted.SelectedIndex;

            int rslt = LB_API2_Declarations.LB_SetTTLTriggerInInverted(address, featureState);
            if (rslt > 0)
            {
                lblSetTTLTriggerInInverted.Text = MSG_SUCCESS;
            }
            else
            {
                lblSetTTLTriggerInInverted.Text = MSG_FAILED;
            }
        }

        /// <summary>
        /// Reads the input inversion setting as a FEATURE_STATE name.
        /// </summary>
        private void btnGetTTLTriggerInInverted_Click(object sender, EventArgs e)
        {
            int address = currAddr;

            LB_API2_Declarations.FEATURE_STATE featureState = LB_API2_Declarations.FEATURE_STATE.ST_OFF;

            int rslt = LB_API2_Declarations.LB_GetTTLTriggerInInverted(address, ref featureState);
            if (rslt > 0)
            {
                lblGetTTLTriggerInInverted.Text = featureState.ToString() + ": Success";

            }
            else
            {
                lblGetTTLTriggerInInverted.Text = MSG_FAILED;
            }
        }

        /// <summary>
        /// Sets the TTL trigger output feature state from the combo index.
        /// </summary>
        private void btnSetTTLTriggerOutEnabled_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            LB_API2_Declarations.FEATURE_STATE featureState = (LB_API2_Declarations.FEATURE_STATE)cboSetTTLTriggerOutEnabled.SelectedIndex;

            int rslt = LB_API2_Declarations.LB_SetTTLTriggerOutEnabled(address, featureState);
            if (rslt > 0)
            {
                lblSetTTLTriggerOutEnabled.Text = MSG_SUCCESS;
            }
            else
            {
                lblSetTTLTriggerOutEnabled.Text = MSG_FAILED;
            }
        }

        /// <summary>
        /// Reads the TTL trigger output feature state.
        /// </summary>
        private void btnGetTTLTriggerOutEnabled_Click(object sender, EventArgs e)
        {
            int address = currAddr;

            LB_API2_Declarations.FEATURE_STATE featureState = LB_API2_Declarations.FEATURE_STATE.ST_OFF;

            int rslt = LB_API2_Declarations.LB_GetTTLTriggerOutEnabled(address, ref featureState);
            if (rslt > 0)
            {
                lblGetTTLTriggerOutEnabled.Text = featureState.ToString() + ": Success";

            }
            else
            {
                lblGetTTLTriggerOutEnabled.Text = MSG_FAILED;
            }
        }

        /// <summary>
        /// Sends the output inversion setting as a FEATURE_STATE.
        /// </summary>
        private void btnSetTTLTriggerOutInverted_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            LB_API2_Declarations.FEATURE_STATE featureState = (LB_API2_Declarations.FEATURE_STATE)cboSetTTLTriggerOutInverted.SelectedIndex;

            int rslt = LB_API2_Declarations.LB_SetTTLTriggerOutInverted(address, featureState);
            if (rslt > 0)
            {
                lblSetTTLTriggerOutInverted.Text = MSG_SUCCESS;
            }
            else
            {
                lblSetTTLTriggerOutInverted.Text = MSG_FAILED;
            }
        }

        /// <summary>
        /// Reads the output inversion setting as a FEATURE_STATE name.
        /// </summary>
        private void btnGetTTLTriggerOutInverted_Click(object sender, EventArgs e)
        {
            int address = currAddr;

            LB_API2_Declarations.FEATURE_STATE featureState = LB_API2_Declarations.FEATURE_STATE.ST_OFF;

            int rslt = LB_API2_Declarations.LB_GetTTLTriggerOutInverted(address, ref featureState);
            if (rslt > 0)
            {
                lblGetTTLTriggerOutInverted.Text = featureState.ToString() + ": Success";

            }
            else
            {
                lblGetTTLTriggerOutInverted.Text = MSG_FAILED;
            }
        }

        private void btnSetTTLTriggerInTimeOut_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            // Casting the decimal to int truncates toward zero, so a fractional entry such as 99.9
            // would be sent as 99.
            int timeout = (int)udSetTTLTriggerInTimeOut.Value;
            int rslt = LB_API2_Declarations.LB_SetTTLTriggerInTimeOut(address, timeout);

            if (rslt > 0)
                lblSetTTLTriggerInTimeOut.Text = MSG_SUCCESS;
            else
                lblSetTTLTriggerInTimeOut.Text = MSG_FAILED;
        }

        /// <summary>
        /// Reads the trigger input timeout into an int, despite the local's name. Example: 500
        /// shows "500 msec :" followed by MSG_SUCCESS. The unit text is fixed in the format string.
        /// </summary>
        private void btnGetTTLTriggerInTimeOut_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            int offset = 0;
            int rslt = LB_API2_Declarations.LB_GetTTLTriggerInTimeOut(address, ref offset);

            if (rslt > 0)
                lblGetTTLTriggerInTimeOut.Text = String.Format("{0:D} msec :", offset) + MSG_SUCCESS;
            else
                lblGetTTLTriggerInTimeOut.Text = MSG_FAILED;
        }

        /// <summary>
        /// Sends the two recorder output setup values, named zero and one here, always in dBm.
        /// </summary>
        private void btnSetRecorderOutSetup_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            double zero = (double)udSetRecorderOutSetup_Zero.Value;
            double one = (double)udSetRecorderOutSetup_One.Value;
            int rslt = LB_API2_Declarations.LB_SetRecorderOutSetup(address, zero, one, LB_API2_Declarations.PWR_UNITS.DBM);

            if (rslt > 0)
                lblSetRecorderOutSetup.Text = MSG_SUCCESS;
            else
                lblSetRecorderOutSetup.Text = MSG_FAILED;
        }

        /// <summary>
        /// Reads both setup values and the units the device reports. Example: -30, 10, DBM shows
        /// "-30.000 :10.000 :DBM: Success".
        /// </summary>
        private void btnGetRecorderOutSetup_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            double zero = 0;
            double one = 0;
            LB_API2_Declarations.PWR_UNITS Units = LB_API2_Declarations.PWR_UNITS.DBM;

            int rslt = LB_API2_Declarations.LB_GetRecorderOutSetup(address, ref zero, ref one, ref Units);

            if (rslt > 0)
                lblGetRecorderOutSetup.Text = String.Format("{0:F3} :", zero) + String.Format("{0:F3} :", one) + Units.ToString() + ": Success";
            else
                lblGetRecorderOutSetup.Text = MSG_FAILED;
        }

        /// <summary>
        /// Sets the recorder output feature state from the combo index.
        /// </summary>
        private void btnSetRecorderOutEnabled_Click(object sender, EventArgs e)
        {
            int address = currAddr;
            LB_API2_Declarations.FEATURE_STATE featureState = (LB_API2_Declarations.FEATURE_STATE)cboSetRecorderOutEnabled.SelectedIndex;

            int rslt = LB_API2_Declarations.LB_SetRecorderOutEnabled(address, featureState);
            if (rslt > 0)
            {
                lblSetRecorderOutEnabled.Text = MSG_SUCCESS;
            }
            else
            {
                lblSetRecorderOutEnabled.Text = MSG_FAILED;
            }
        }

        /// <summary>
        /// Reads the recorder output state. This getter's suffix is " : Success", with a space
        /// before the colon.
        /// </summary>
        private void btnGetRecorderOutEnabled_Click(object sender, EventArgs e)
        {
            int address = currAddr;

            LB_API2_Declarations.FEATURE_STATE featureState = LB_API2_Declarations.FEATURE_STATE.ST_OFF;

            int rslt = LB_API2_Declarations.LB_GetRecorderOutEnabled(address, ref featureState);
            if (rslt > 0)
            {
                lblGetRecorderOutEnabled.Text = featureState.ToString() + " : Success";

            }
            else
            {
                lblGetRecorderOutEnabled.Text = MSG_FAILED;
            }
        }

        /// <summary>
        /// Shows the raw integer from LB_DriverVersion. There is no success check and no address,
        /// so any value, including zero or a negative, is printed as is.
        /// </summary>
        private void btnLB_DriverVersion_Click(object sender, EventArgs e)
        {
            int ver = LB_API2_Declarations.LB_DriverVersion();
            lblLB_DriverVersion.Text = ver.ToString();
        }

    }
}
