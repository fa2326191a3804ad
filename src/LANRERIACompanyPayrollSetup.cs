/*
 * Holds a company's payroll settings: salary components keyed by name, statutory scheme settings,
 * general payroll configuration, and a fixed set of perquisite entries. The constructors create
 * the dictionary, the perquisite list and the nested holders, so a new instance has no null
 * members at those points. Every other field keeps its C# default until set: 0 for numbers and
 * enums, null for strings, Guid.Empty and DateTime.MinValue. The nested classes only carry data;
 * none of them calculates anything, and their Calculation fields are stored as strings.
 */
using CaltaNiaUtility;

using System;
using System.Collections.Generic;

namespace NorlaRex
{
	/// <summary>
	/// This class contains the Salary Structure of the company
	/// </summary>
	public class LANRERIACompanyPayrollSetup
	{
        /// <summary>
        /// key: Component Name from T13TRANS, Value : Salary Setup Structure row
        /// </summary>
		public Dictionary<string, LANRERIASalarySetupRow>    SalaryStructure      ;

        /// <summary>
        /// Public fields created by the constructor; callers can still replace or null them.
        /// </summary>
        public LANRERIAStatutory                             Statutory            ;
        public LANRERIAConfiguration                         Configuration        ;

        /// <summary>
        /// Filled by the constructor with exactly twenty entries.
        /// </summary>
        public List<LANRERIAPerquisite>                          PerquisiteList;

        public LANRERIACompanyPayrollSetup()
        {
            // Uses the default string comparer, so component-name keys are case-sensitive; "Basic"
            // and "BASIC" would be two separate entries.
            SalaryStructure             = new Dictionary<string, LANRERIASalarySetupRow>();
            Statutory                   = new LANRERIAStatutory(); 
            Configuration               = new  LANRERIAConfiguration();

            PerquisiteList = new List<LANRERIAPerquisite>();
            // The loop runs for i = 1 through 20 inclusive, adding 20 separate objects, each with
            // a null Description and a Taxable value of 0.
            for(int i=1; i <=20; i++)
            {
                PerquisiteList.Add(new LANRERIAPerquisite());
            }
        }

        /// <summary>
        /// Per-scheme applicability flags with their settings; each flag starts at its enum's zero
        /// value until set.
        /// </summary>
        public class LANRERIAStatutory
        {
            public FCAESI               ESI                 ;

            public LANRERIAYesNo             ESIApplicable       ;
            public LANRERIAYesNo             PFApplicable        ;

            public LANRERIAProvidentFund     ProvidentFund       ;

            public LANRERIAYesNo             NPSApplicable       ;
            public FCANPS               NPS                 ;

            public LANRERIAYesNo             TDSApplicable       ;
            public LANRERIAYesNo             LWFApplicable       ;
            /// <summary>
            /// LWFAmount stays 0 unless it is assigned.
            /// </summary>
            public double               LWFAmount           ;

            public LANRERIAYesNo             ProfessionalTaxApplicable;
            public string               ProfessionalTax     ;
            public LANRERIARoundOFF          TDSRoundOff         ;

            /// <summary>
            /// Creates only the three nested settings objects; the flags, LWFAmount,
            /// ProfessionalTax and TDSRoundOff keep their defaults.
            /// </summary>
            public LANRERIAStatutory()
            {
                ESI                 = new FCAESI();
                ProvidentFund       = new LANRERIAProvidentFund();
                NPS                 = new FCANPS();
            }

            /// <summary>
            /// Employee and employer rates plus amount limits, a round-off mode and a calculation
            /// string; no code here applies or validates them.
            /// </summary>
            public class FCAESI
            {
                public double        EmployeeRate     ;
                public double        EmployerRate     ;
                public double        MaxAmount        ;
                public double        MinAmount        ;

                public LANRERIARoundOFF   RoundOff         ;
                public string        Calculation      ;
            }

            /// <summary>
            /// A statutory rate and cap, followed by five AC amount/MinFare pairs that all default
            /// to 0.
            /// </summary>
            public class  LANRERIAProvidentFund
            {
                public double           StatuaryRate     ;
                public double           MaxAmount        ;

                public LANRERIARoundOFF      RoundOff         ;
                public string           Calculation      ;

                public double           AC1Amount        ;
                public double           AC1MinFare       ;

                public double           AC10Amount       ;
                public double           AC10MinFare      ;

                public double           AC2Amount        ;
                public double           AC2MinFare       ;

                public double           AC22Amount       ;
                public double           AC22MinFare      ;

                public double           AC21Amount       ;
                public double           AC21MinFare      ;
            }

            /// <summary>
            /// Has the same rate, round-off and calculation fields as FCAESI, but no amount limits.
            /// </summary>
            public class FCANPS
            {
                public double        EmployeeRate     ;
                public double        EmployerRate     ;
                
                public LANRERIARoundOFF   RoundOff         ;
                public string        Calculation      ;
            }

        }

        /// <summary>
        /// General payroll options; most are flag or enum fields with no cross-checks, so, for
        /// example, NoOfFixedDays is not tied to LeaveDeductionBasedOn here.
        /// </summary>
        public class LANRERIAConfiguration
        {
            
            public LANRERIAAttendance                AttendanceSystem                 ;//Attendance System Inout OR Attendance Status
            public LANRERIAYesNo                     AutoResumeStatusAfterLeave       ;//To automatically resume the status of employee after approving leave as Yes/No

            public LANRERIALeaveDeductionBasedOn     LeaveDeductionBasedOn            ;// Sundays/Holidays/W-Offs/Month days/Fixed Days
            public int                          NoOfFixedDays                   ;// Required Only when select LeaveDeductionBasedOn is Fixed Days

            public LANRERIAPaySuppressHolidayWOffFor SuppressHolidayWOffFor           ;// Supress Holidays/ W-Off for Salary calculation for
            public LANRERIAPayPostingGLBasedOn       PostingGLBasedOn                 ;// Company Main GL/Payroll GL/Department

            /// <summary>
            /// Stored as a plain int with a default of 0; nothing here limits its range.
            /// </summary>
            public int                          PayrollCutoffDate                ;// Payroll Cut off date

            //Applied to statutory data as well
            public Guid                         LeaveBenefit1                    ;
            /// <summary>
            /// LeaveBenefit1 and LeaveBenefit2 both default to Guid.Empty until assigned.
            /// </summary>
            public Guid                         LeaveBenefit2                    ;

            public LANRERIAYesNo                     SameRuleForLateInEarlyOut        ;// Yes/ No

            public LANRERIACommonWeeklyOff           CommonWeeklyOff                  ;// Common Weekly off for all Employees

            public LANRERIAYesNo                     ManageManpowerPlanning           ;// Yes/No;
            /// <summary>
            /// Defaults to 0; nothing here enforces a minimum number of approvals.
            /// </summary>
            public int                          RecruitmentReviewLevel           ;// Number of Approval for recruitment


            public int                          ChildLabourAge                   ;// Age to declare child for chid labour act compliance report 

            public LANRERIAYesNo                     OverTimeApplicable               ;// Over time Applicable
            public LANRERIAOverTime                  OverTime                         ;// OverTime

            public LANRERIAYesNo                     LeaveSlabBenifit                 ;// Leave Slab Benifit

            public LANRERIAYesNo                     IncentiveApplicable              ;// Incentive Applicable

            public LANRERIAYesNo                     LoanDeductionApplicable          ;// Loan Deduction Applicable

            public LANRERIAYesNo                     FinanceDedApplicable             ;// Finance Deduction Applicable
            /// <summary>
            /// Defaults to DateTime.MinValue until assigned.
            /// </summary>
            public DateTime                     PayrollLockUpto                  ;// Lock upto

            public LANRERIATimeSheetEnteredBy        TimeSheetEnteredBy               ;

            /// <summary>
            /// Both lists start empty through their field initializers, so the constructor does not
            /// need to create them.
            /// </summary>
            public List<int>                    TimeSheetAttribute               = new List<int>();
            public List<LANRERIAMenuMaster>          ManpowerKeyComponents            = new List<LANRERIAMenuMaster>();

            /// <summary>
            /// Creates only the OverTime holder; the other fields rely on defaults or their own
            /// initializers.
            /// </summary>
            public LANRERIAConfiguration()
            {
                OverTime                        = new LANRERIAOverTime();
            }

            /// <summary>
            /// Overtime rules; Days and HoursPerDay are integers, while MinimumOTHrs is a double,
            /// so it can hold fractional hours.
            /// </summary>
            public class LANRERIAOverTime
            {
                public LANRERIAOverTimeEnum          OverTimeFor         ;
                public LANRERIAOverTimeEnum          NegetiveOverTime    ;
                public LANRERIARoundOFF              RoundOff            ;

                public LANRERIADaysInMonth           DaysInMonth         ;
                public int                      Days                ;
                public double                   MinimumOTHrs        ;
                public int                      HoursPerDay         ;
                public string                   Calculation         ; 

            }
        }

        /// <summary>
        /// A single perquisite slot holding a description and a taxable amount.
        /// </summary>
        public class LANRERIAPerquisite
        {
            public string   Description     ;
            public double   Taxable         ;
        }

        /// <summary>
        /// One salary component: its display text, calculation string, rounding, flags, whether it
        /// adds or deducts, and component type.
        /// </summary>
        public class LANRERIASalarySetupRow
        {
            public string                   Description         ;
            public string                   Alias               ;
            public string                   Calculation         ;
            public LANRERIARoundOFF              RoundOff            ;
            public LANRERIAYesNo                 Editable            ;
            public LANRERIAYesNo                 Taxable             ;
            public LANRERIAYesNo                 PresenceDependent   ;
            public LANRERIABillSetupAddDeduct    AddDeduct           ;
            public LANRERIASalaryComoponentType  ComoponentType      ;
        }
    }
}
