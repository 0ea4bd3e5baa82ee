/*
 * Declares the program's bindings to the native sensor driver: enums and two sequential structs
 * that cross the boundary, plus extern functions that the runtime resolves by name in LB_API2.dll
 * when each is first called. Discovery, addressing and option queries can pick a sensor by list
 * index, bus address or serial-number string. Settings and measurements take only the address, so
 * the address is the key those later calls share. Every function returns an int, and results come
 * back through ref parameters that the driver writes into.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace BelriLia {
	/// <summary>
	/// The program's P/Invoke binding to the power sensor driver, LB_API2.dll
	/// </summary>
	public static class LB_API2_Declarations {
		/// <summary>
		/// Enum values follow declaration order from 0 and are marshaled as their int value, so DBM
		/// is 0 and DBREL is 6. Reordering or inserting members in any enum here changes the
		/// numbers the driver receives.
		/// </summary>
		public enum PWR_UNITS { DBM, DBW, DBKW, DBUV, W, V, DBREL }
		/// <summary>
		/// MNUknwn is declared first, so it has the value 0.
		/// </summary>
		public enum MODEL_NUMBER { MNUknwn, LB478A, LB479A, LB480A, LB559A, LB579A, LB589A, LB679A, LB680A }
		/// <summary>
		/// ST_OFF is 0 and ST_ON is 1; this is the value every Set…Enabled call sends and every
		/// matching Get call writes back.
		/// </summary>
		public enum FEATURE_STATE { ST_OFF, ST_ON }
		public enum CONN_TYPES { NOT_SET, N_TYPE, SMA, K_TYPE }
		public enum PASS_FAIL_RESULT { NO_DETERMINATION, PASS, FAIL }
		public enum LIMIT_STYLE { NO_LIMITS, SINGLE_SIDED, DOUBLE_SIDED }
		public enum SS_RULE { PASS_GT, PASS_LT }
		public enum DS_RULE { PASS_BETWEEN_EXC, PASS_BETWEEN_INC, PASS_OUTSIDE_EXC, PASS_OUTSIDE_INC }

		/// <summary>One connected sensor, as LB_SensorList fills it</summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct SDByte {
			/// <summary>
			/// With only byte fields and sequential layout the struct has no padding: 8 bytes, with
			/// the index at offset 0, the address at 1 and the serial bytes at 2 to 7. The field
			/// order must match the driver's record.
			/// </summary>
			public byte DeviceIndex;
			public byte DeviceAddress;
			public byte SN0, SN1, SN2, SN3, SN4, SN5;

			/// <summary>
			/// Decodes the six serial bytes as ASCII without trimming, so a zero byte stays in the
			/// string as a '\0' character and any byte above 127 becomes '?'. For example, bytes
			/// 'A','1','2','3','4','5' give "A12345".
			/// </summary>
			public string SN() {
				return Encoding.ASCII.GetString(new byte[] { SN0, SN1, SN2, SN3, SN4, SN5 });
			}
		}

		/// <summary>One point of a frequency response: the frequency in MHz and its correction in dB</summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct ResponsePoints {
			/// <summary>
			/// Two doubles in sequence make 16 bytes per point with no padding, so an array of
			/// these is a plain run of frequency/correction pairs.
			/// </summary>
			public double Frequency;
			public double Correction;
		}

		/// <summary>
		/// No EntryPoint is given, so each method's name is the exported symbol looked up. Renaming
		/// a method breaks its binding, and a missing DLL or export shows up only as
		/// DllNotFoundException or EntryPointNotFoundException at the first call.
		/// </summary>
		[DllImport("LB_API2.dll")] public static extern int LB_SensorCnt();
		/// <summary>
		/// SDByte is blittable, so passing ref to the first element of an SDByte array pins that
		/// array and hands the driver its address; count is passed alongside.
		/// </summary>
		[DllImport("LB_API2.dll")] public static extern int LB_SensorList(ref SDByte sensors, int count);
		/// <summary>
		/// The enum ref passes the address of an int that the driver writes; the number maps back
		/// to a model through MODEL_NUMBER's declaration order.
		/// </summary>
		[DllImport("LB_API2.dll")] public static extern int LB_GetModelNumber_Addr(int addr, ref MODEL_NUMBER model);
		[DllImport("LB_API2.dll")] public static extern int LB_GetModelNumber_Idx(int idx, ref MODEL_NUMBER model);
		/// <summary>
		/// String arguments use the default ANSI marshaling, so the serial number reaches the
		/// driver as a null-terminated single-byte copy.
		/// </summary>
		[DllImport("LB_API2.dll")] public static extern int LB_GetModelNumber_SN(string sn, ref MODEL_NUMBER model);
		[DllImport("LB_API2.dll")] public static extern int LB_GetFilterOpt(string sn, ref FEATURE_STATE state);
		[DllImport("LB_API2.dll")] public static extern int LB_GetTriggerOpt(string sn, ref FEATURE_STATE state);
		[DllImport("LB_API2.dll")] public static extern int LB_GetRecorderOutOption(string sn, ref FEATURE_STATE state);
		[DllImport("LB_API2.dll")] public static extern int LB_GetConnectorOption(string sn, ref CONN_TYPES conn);
		[DllImport("LB_API2.dll")] public static extern int LB_GetCalAndWtyOption(string sn, ref FEATURE_STATE state);
		[DllImport("LB_API2.dll")] public static extern int LB_GetBestMatchOpt(string sn, ref FEATURE_STATE state);
		[DllImport("LB_API2.dll")] public static extern int LB_GetWtyOptExpDate(string sn, ref int year, ref int month, ref int day);
		[DllImport("LB_API2.dll")] public static extern int LB_GetCalOptExpDate(string sn, ref int year, ref int month, ref int day);
		[DllImport("LB_API2.dll")] public static extern int LB_GetAddress_SN(string sn);
		[DllImport("LB_API2.dll")] public static extern int LB_GetAddress_Idx(int idx);
		[DllImport("LB_API2.dll")] public static extern int LB_SetAddress_Idx(int idx, int newAddr);
		[DllImport("LB_API2.dll")] public static extern int LB_SetAddress_SN(string sn, int newAddr);
		[DllImport("LB_API2.dll")] public static extern int LB_ChangeAddress(int addr, int newAddr);
		[DllImport("LB_API2.dll")] public static extern int LB_GetIndex_Addr(int addr);
		[DllImport("LB_API2.dll")] public static extern int LB_GetIndex_SN(string sn);
		[DllImport("LB_API2.dll")] public static extern int LB_AddressConflictExists();
		[DllImport("LB_API2.dll")] public static extern int LB_WillAddressConflict(int addr);
		[DllImport("LB_API2.dll")] public static extern int LB_BlinkLED_Idx(int idx);
		[DllImport("LB_API2.dll")] public static extern int LB_BlinkLED_Addr(int addr);
		[DllImport("LB_API2.dll")] public static extern int LB_BlinkLED_SN(string sn);
		/// <summary>
		/// A byte buffer goes as ref to its first element, with len giving its size.
		/// </summary>
		[DllImport("LB_API2.dll")] public static extern int LB_GetFirmwareVersion(int addr, ref byte version, int len);
		[DllImport("LB_API2.dll")] public static extern int LB_SetCalDueDate(string sn, int year, int month, int day);
		[DllImport("LB_API2.dll")] public static extern int LB_GetCalDueDate(string sn, ref int year, ref int month, ref int day);
		/// <summary>
		/// As with LB_GetFirmwareVersion, the buffer goes as ref to its first byte, but no length
		/// is passed here.
		/// </summary>
		[DllImport("LB_API2.dll")] public static extern int LB_GetSerNo_Idx(int idx, ref byte sn);
		[DllImport("LB_API2.dll")] public static extern int LB_GetSerNo_Addr(int addr, ref byte sn);
		[DllImport("LB_API2.dll")] public static extern int LB_IsSensorConnected_Addr(int addr);
		[DllImport("LB_API2.dll")] public static extern int LB_IsSensorConnected_SN(string sn);
		[DllImport("LB_API2.dll")] public static extern int LB_DriverVersion();

		/// <summary>
		/// The _Idx, _Addr and _SN forms are the same operation keyed three ways. From here on,
		/// every function takes the address alone.
		/// </summary>
		[DllImport("LB_API2.dll")] public static extern int LB_InitializeSensor_Idx(int idx);
		[DllImport("LB_API2.dll")] public static extern int LB_InitializeSensor_Addr(int addr);
		[DllImport("LB_API2.dll")] public static extern int LB_InitializeSensor_SN(string sn);
		[DllImport("LB_API2.dll")] public static extern int LB_SetFrequency(int addr, double freqMHz);
		[DllImport("LB_API2.dll")] public static extern int LB_GetFrequency(int addr, ref double freqMHz);
		[DllImport("LB_API2.dll")] public static extern int LB_SetMeasurementPowerUnits(int addr, PWR_UNITS units);
		[DllImport("LB_API2.dll")] public static extern int LB_GetMeasurementPowerUnits(int addr, ref PWR_UNITS units);
		[DllImport("LB_API2.dll")] public static extern int LB_SetAverages(int addr, int averages);
		[DllImport("LB_API2.dll")] public static extern int LB_GetAverages(int addr, ref int averages);
		[DllImport("LB_API2.dll")] public static extern int LB_MeasureCW(int addr, ref double cw);
		[DllImport("LB_API2.dll")] public static extern int LB_MeasureCW_PF(int addr, ref double cw, ref PASS_FAIL_RESULT pf);
		/// <summary>
		/// Pulse, peak, cw and dutyCycle are four separate outputs from one call, each written
		/// through its own ref.
		/// </summary>
		[DllImport("LB_API2.dll")] public static extern int LB_MeasurePulse(int addr, ref double pulse, ref double peak, ref double cw, ref double dutyCycle);
		[DllImport("LB_API2.dll")] public static extern int LB_MeasurePulse_PF(int addr, ref double pulse, ref double peak, ref double cw, ref double dutyCycle, ref PASS_FAIL_RESULT pf);

		/// <summary>
		/// SINGLE_SIDED pairs with SS_RULE in LB_SetSingleSidedLimit, and DOUBLE_SIDED pairs with
		/// DS_RULE in LB_SetDoubleSidedLimit.
		/// </summary>
		[DllImport("LB_API2.dll")] public static extern int LB_SetLimitEnabled(int addr, LIMIT_STYLE style);
		[DllImport("LB_API2.dll")] public static extern int LB_GetLimitEnabled(int addr, ref LIMIT_STYLE style);
		[DllImport("LB_API2.dll")] public static extern int LB_SetSingleSidedLimit(int addr, double limit, PWR_UNITS units, SS_RULE rule);
		[DllImport("LB_API2.dll")] public static extern int LB_GetSingleSidedLimit(int addr, ref double limit, ref PWR_UNITS units, ref SS_RULE rule);
		[DllImport("LB_API2.dll")] public static extern int LB_SetDoubleSidedLimit(int addr, double lower, double upper, PWR_UNITS units, DS_RULE rule);
		[DllImport("LB_API2.dll")] public static extern int LB_GetDoubleSidedLimit(int addr, ref double lower, ref double upper, ref PWR_UNITS units, ref DS_RULE rule);

		[DllImport("LB_API2.dll")] public static extern int LB_SetAntiAliasingEnabled(int addr, FEATURE_STATE state);
		[DllImport("LB_API2.dll")] public static extern int LB_GetAntiAliasingEnabled(int addr, ref FEATURE_STATE state);
		[DllImport("LB_API2.dll")] public static extern int LB_SetAutoPulseEnabled(int addr, FEATURE_STATE state);
		[DllImport("LB_API2.dll")] public static extern int LB_GetAutoPulseEnabled(int addr, ref FEATURE_STATE state);
		[DllImport("LB_API2.dll")] public static extern int LB_SetPulseCriteria(int addr, double threshold);
		[DllImport("LB_API2.dll")] public static extern int LB_GetPulseCriteria(int addr, ref double threshold);
		[DllImport("LB_API2.dll")] public static extern int LB_SetDutyCycleEnabled(int addr, FEATURE_STATE state);
		[DllImport("LB_API2.dll")] public static extern int LB_GetDutyCycleEnabled(int addr, ref FEATURE_STATE state);
		[DllImport("LB_API2.dll")] public static extern int LB_SetDutyCyclePerCent(int addr, double dutyCycle);
		[DllImport("LB_API2.dll")] public static extern int LB_GetDutyCyclePerCent(int addr, ref double dutyCycle);
		[DllImport("LB_API2.dll")] public static extern int LB_SetOffsetEnabled(int addr, FEATURE_STATE state);
		[DllImport("LB_API2.dll")] public static extern int LB_GetOffsetEnabled(int addr, ref FEATURE_STATE state);
		[DllImport("LB_API2.dll")] public static extern int LB_SetOffset(int addr, double offset);
		[DllImport("LB_API2.dll")] public static extern int LB_GetOffset(int addr, ref double offset);
		[DllImport("LB_API2.dll")] public static extern int LB_SetCWReference(int addr, double reference, PWR_UNITS units);
		[DllImport("LB_API2.dll")] public static extern int LB_GetCWReference(int addr, ref double reference, ref PWR_UNITS units);
		/// <summary>
		/// Takes the same four quantities that LB_MeasurePulse returns, plus one unit shared by all
		/// of them.
		/// </summary>
		[DllImport("LB_API2.dll")] public static extern int LB_SetPulseReference(int addr, double pulse, double peak, double avg, double dutyCycle, PWR_UNITS units);
		[DllImport("LB_API2.dll")] public static extern int LB_GetPulseReference(int addr, ref double pulse, ref double peak, ref double avg, ref double dutyCycle, ref PWR_UNITS units);
		/// <summary>
		/// Passing ref to the first element of a ResponsePoints array hands over the pinned array;
		/// count gives how many points it holds.
		/// </summary>
		[DllImport("LB_API2.dll")] public static extern int LB_SetResponse(int addr, ref ResponsePoints points, int count);
		/// <summary>
		/// Here count is also passed by ref, so the driver can both read it and write a new value
		/// back into it.
		/// </summary>
		[DllImport("LB_API2.dll")] public static extern int LB_GetResponse(int addr, ref ResponsePoints points, ref int count);
		[DllImport("LB_API2.dll")] public static extern int LB_SetResponseEnabled(int addr, FEATURE_STATE state);
		[DllImport("LB_API2.dll")] public static extern int LB_GetResponseEnabled(int addr, ref FEATURE_STATE state);

		[DllImport("LB_API2.dll")] public static extern int LB_SetTTLTriggerInEnabled(int addr, FEATURE_STATE state);
		[DllImport("LB_API2.dll")] public static extern int LB_GetTTLTriggerInEnabled(int addr, ref FEATURE_STATE state);
		[DllImport("LB_API2.dll")] public static extern int LB_SetTTLTriggerInInverted(int addr, FEATURE_STATE state);
		[DllImport("LB_API2.dll")] public static extern int LB_GetTTLTriggerInInverted(int addr, ref FEATURE_STATE state);
		[DllImport("LB_API2.dll")] public static extern int LB_SetTTLTriggerOutEnabled(int addr, FEATURE_STATE state);
		[DllImport("LB_API2.dll")] public static extern int LB_GetTTLTriggerOutEnabled(int addr, ref FEATURE_STATE state);
		[DllImport("LB_API2.dll")] public static extern int LB_SetTTLTriggerOutInverted(int addr, FEATURE_STATE state);
		[DllImport("LB_API2.dll")] public static extern int LB_GetTTLTriggerOutInverted(int addr, ref FEATURE_STATE state);
		[DllImport("LB_API2.dll")] public static extern int LB_SetTTLTriggerInTimeOut(int addr, int timeOut);
		[DllImport("LB_API2.dll")] public static extern int LB_GetTTLTriggerInTimeOut(int addr, ref int timeOut);

		[DllImport("LB_API2.dll")] public static extern int LB_SetRecorderOutSetup(int addr, double zero, double one, PWR_UNITS units);
		[DllImport("LB_API2.dll")] public static extern int LB_GetRecorderOutSetup(int addr, ref double zero, ref double one, ref PWR_UNITS units);
		[DllImport("LB_API2.dll")] public static extern int LB_SetRecorderOutEnabled(int addr, FEATURE_STATE state);
		[DllImport("LB_API2.dll")] public static extern int LB_GetRecorderOutEnabled(int addr, ref FEATURE_STATE state);
	}
}
