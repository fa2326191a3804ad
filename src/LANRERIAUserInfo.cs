/*
 * Holds a signed-in user's profile in three nested groups: basic, authorization and communication.
 * CheckUserValidity queries the user's row and applies status, weekday, time-window and validity
 * checks in that order. Only after every check passes does it build a populated instance through
 * the private GetUserInfo. The constructor creates the groups and then calls ResetUserInfo to give
 * them default values. Setting LanguageID also calls LANRERIAResourceUtility.SetLangauge.
 */
using System;
using System.Data;
using System.Drawing;
using CaltaNiaUtility;
using LANRERIAGetQueryType = CaltaNiaUtility.FCADBQueries.LANRERIAGetQueryType;
using LANRERIAGetQuerySubType = CaltaNiaUtility.FCADBQueries.LANRERIAGetQuerySubType;

namespace NorlaRex
{
    public class LANRERIAUserInfo : IFCAUtilityData
    {
        //Basic and Cultural (All Have this group)
        public class BasicInfo
        {
            /// <summary>
            /// Backing field that lets the LanguageID setter detect an unchanged value.
            /// </summary>
            LANRERIALanguageType m_LanguageID;

            public Guid DataServiceSessionID { get; set; }
            public Guid ID { get; set; }
            public String Name { get; set; }
            public String FullName { get; set; }
            public String Password { get; set; }
            public Guid UserGroupID { get; set; }
            public LANRERIAServiceUserType UserType { get; set; }
            public LANRERIAMenuMaster AutoLaunchUI { get; set; }
            public LANRERIALanguageType LanguageID
            {
                get
                {
                    return m_LanguageID;
                }
                set
                {
                    // Assigning the current value returns early, so SetLangauge runs only on a
                    // real change. Whether the reset to English in the constructor calls it
                    // depends on whether English is the enum's default value.
                    if (m_LanguageID == value)
                    {
                        return;
                    }

                    m_LanguageID = value;
                    LANRERIAResourceUtility.SetLangauge(m_LanguageID);
                }
            }
            public Guid EmployeeCVID { get; set; }
            public Guid SalesmanID { get; set; }
            public LANRERIASalesmanType SalesmanType { get; set; }
            public String Email { get; set; }
            public String CellNo { get; set; }
            public Guid DefCompanyID { get; set; }
            public DateTime? TimeFrom { get; set; }
            public DateTime? TimeTo { get; set; }
            public LANRERIAMenuMaster Theme { get; set; }
            public Font Font { get; set; }
            public LANRERIAMenuMaster WebTheme { get; set; }
            public DateTime PasswordValidUpto { get; set; }
        }

        //Authorization
        public class AuthorizationInfo
        {
            /// <summary>
            /// GetUserInfo fills each property from a fixed position in the pipe-separated
            /// AuthoritySetup column. Positions missing from that string keep the zero, No or None
            /// values set by ResetUserInfo.
            /// </summary>
            public int AllowBackDateEntry { get; set; }

            public int AllowPostDateEntry { get; set; }

            public Double AllowCreditLimitsExceed { get; set; }

            public Double AllowCreditDaysExceed { get; set; }

            public LANRERIAYesNo AllowRecurringPosting { get; set; }

            public LANRERIAYesNo AllowAutoRequisition { get; set; }

            public LANRERIAYesNo PendingActivityAlertDuration { get; set; }

            public LANRERIARestrictAction NegativeStock { get; set; }

            public LANRERIARestrictAction NegativeCashBalance { get; set; }

            public LANRERIANegativeBankAction NegativeBankBalance { get; set; }
            public LANRERIARestrictAction BudgetExceed { get; set; }
            public LANRERIAAllowPOSCounter AllowPOSCounter { get; set; }
        }

        //Communication
        public class CommunicationGroupInfo
        {
            /// <summary>
            /// Filled from the same user row as the basic data, and reset to None, zero or empty by
            /// ResetUserInfo.
            /// </summary>
            public FCASMSEmail MailThrough { get; set; }
            public FCASMSEmail SMSThrough { get; set; }
            public LANRERIAEmailClientType MailVia { get; set; }
            public String MailServerName { get; set; }
            public String EmailPassword { get; set; }
            public int PortNo { get; set; }
            public int SSLRequired { get; set; }
            public int SmtpTimeOut { get; set; }
            public String SMSURL { get; set; }
            public Guid MailServerID { get; set; }
            public Guid SMSServerID { get; set; }
        }

        //Declaration
        public BasicInfo Basic;
        /// <summary>
        /// Public fields created once in the constructor. ResetUserInfo and GetUserInfo write into
        /// these instances, so they must not be null when either runs.
        /// </summary>
        public AuthorizationInfo Authorization;
        public CommunicationGroupInfo CommunicationGroup;

        //Methodology
        public LANRERIAUserInfo()
        {
            // The groups are created before ResetUserInfo because it assigns through them; calling
            // it first would throw NullReferenceException.
            Basic = new BasicInfo();
            Authorization = new AuthorizationInfo();
            CommunicationGroup = new CommunicationGroupInfo();

            ResetUserInfo();
        }

        /// <summary>
        /// False after construction and set true only at the end of GetUserInfo. ResetUserInfo does
        /// not clear it.
        /// </summary>
        public Boolean Initialized
        {
            get;
            set;
        }

        /// <summary>
        /// Maps the first row of the first table onto a new instance by column name. The row must
        /// carry every column read here, because the DataRow indexer throws ArgumentException for
        /// an unknown column name.
        /// </summary>
        private static LANRERIAUserInfo GetUserInfo(DataSet dsUserDetails)
        {
            LANRERIAUserInfo userInfo = new LANRERIAUserInfo();
            if (dsUserDetails == null)
            {
                return null;
            }

            DataRow row = dsUserDetails.Tables[0].Rows[0];
            userInfo.Basic.ID = LANRERIAConvert.ToGuid(row["ID"]);
            userInfo.Basic.Name = LANRERIAConvert.ToString(row["UserName"]);
            userInfo.Basic.FullName = LANRERIAConvert.ToString(row["FullName"]);
            userInfo.Basic.CellNo = LANRERIAConvert.ToString(row["CellNo"]);
            userInfo.Basic.DefCompanyID = LANRERIAConvert.ToGuid(row["DefCompany"]);
            userInfo.Basic.Email = LANRERIAConvert.ToString(row["EmailID"]);
            userInfo.Basic.UserGroupID = LANRERIAConvert.ToGuid(row["UserGroupID"]);
            // The language is always English here, whatever the row holds.
            userInfo.Basic.LanguageID = LANRERIALanguageType.English;
            userInfo.Basic.TimeFrom = LANRERIAConvert.ToDateTime(row["FromTime"]);
            userInfo.Basic.TimeTo = LANRERIAConvert.ToDateTime(row["ToTime"]);
            userInfo.Basic.Theme = LANRERIAConvert.IntToMenuMaster(LANRERIAConvert.ToInt(row["ThemeID"]));
            userInfo.Basic.AutoLaunchUI = LANRERIAConvert.IntToMenuMaster(LANRERIAConvert.ToInt(row["AutoLaunchUIID"]));
            userInfo.Basic.Password = LANRERIAConvert.ToString(row["Password"]);
            userInfo.Basic.DataServiceSessionID = Guid.Empty;
            userInfo.Basic.PasswordValidUpto = LANRERIAConvert.DBMinimumDate;
            userInfo.Basic.WebTheme = LANRERIAConvert.IntToMenuMaster(LANRERIAConvert.ToInt32(row["WebThemeID"]));

            // The expiry is the creation day at midnight plus PassExpDays. A creation time of
            // 15:30 with PassExpDays 90 gives midnight of the creation day plus 90 days. Without a
            // creation date it stays at DBMinimumDate.
            if (LANRERIAValidateData.IsValidString(row["CreationDate"]))
            {
                userInfo.Basic.PasswordValidUpto = LANRERIAConvert.ToDateTime(row["CreationDate"]).Date.AddDays(LANRERIAConvert.ToDouble(row["PassExpDays"]));
            }
    
            // FontName holds "family,size", so "Name,9.75" gives the family "Name" and a size of
            // 9.75. The family is compared against installed families ignoring case.
            string fontFamilyName = LANRERIAConvert.ToString(row["FontName"]).Split(',')[0];
            System.Drawing.FontFamily checkFontStyle = Array.Find(System.Drawing.FontFamily.Families,
                family => String.Equals(family.Name, fontFamilyName, StringComparison.OrdinalIgnoreCase));
            // Assign a font only if the family is installed and has a regular style. Otherwise
            // Font keeps its previous value.
            if (checkFontStyle != null && checkFontStyle.IsStyleAvailable(FontStyle.Regular))
            {
                // The size is taken from the second comma-separated part, so once the family check
                // passes, the stored value must contain a comma.
                userInfo.Basic.Font = new Font(LANRERIAConvert.ToString(row["FontName"]).Split(',')[0], LANRERIAConvert.Tofloat(LANRERIAConvert.ToString(row["FontName"]).Split(',')[1]));
            }

            // These integer casts do no range check; a value with no matching enum member is kept
            // as that number.
            userInfo.CommunicationGroup.MailThrough = (FCASMSEmail)LANRERIAConvert.ToInt32(row["MailThrough"]);
            userInfo.CommunicationGroup.SMSThrough = (FCASMSEmail)LANRERIAConvert.ToInt32(row["SMSThrough"]);
            userInfo.CommunicationGroup.MailVia = (LANRERIAEmailClientType)LANRERIAConvert.ToInt32(row["MailVia"]);
            userInfo.CommunicationGroup.MailServerName = LANRERIAConvert.ToString(row["MailServerURL"]);
            userInfo.CommunicationGroup.PortNo = LANRERIAConvert.ToInt32(row["PortNo"]);
            userInfo.CommunicationGroup.SSLRequired = LANRERIAConvert.ToInt32(row["SSLRequired"]);
            userInfo.CommunicationGroup.SmtpTimeOut = LANRERIAConvert.ToInt32(row["TimeOut"]);
            userInfo.CommunicationGroup.SMSURL = LANRERIAConvert.ToString(row["SMSURL"]);
            userInfo.CommunicationGroup.EmailPassword = LANRERIAConvert.ToString(row["EmailPassword"]);
            userInfo.CommunicationGroup.MailServerID = LANRERIAConvert.ToGuid(row["MailServer"]);
            userInfo.CommunicationGroup.SMSServerID = LANRERIAConvert.ToGuid(row["SMSServer"]);

            // Splitting with StringSplitOptions.None keeps empty parts, so positions stay aligned:
            // "1||0" gives three parts with an empty middle. Split always returns at least one
            // element, so the first check always passes.
            string[] authoritySetups = LANRERIAConvert.ToString(row["AuthoritySetup"]).Split("|".ToCharArray(), StringSplitOptions.None);
            if (authoritySetups.Length > 0)
            {
                // Each index guard lets shorter strings work: "1|0|5000" sets only the first three
                // fields and leaves the rest at their reset values.
                userInfo.Authorization.AllowBackDateEntry = LANRERIAConvert.ToInt(authoritySetups[0]);
            }

            if (authoritySetups.Length > 1)
            {
                userInfo.Authorization.AllowPostDateEntry = LANRERIAConvert.ToInt(authoritySetups[1]);
            }

            if (authoritySetups.Length > 2)
            {
                userInfo.Authorization.AllowCreditLimitsExceed = LANRERIAConvert.ToDouble((object)authoritySetups[2]);
            }

            if (authoritySetups.Length > 3)
            {
                userInfo.Authorization.AllowCreditDaysExceed = LANRERIAConvert.ToDouble((object)authoritySetups[3]);
            }

            if (authoritySetups.Length > 4)
            {
                userInfo.Authorization.AllowRecurringPosting = (LANRERIAYesNo)LANRERIAConvert.ToInt(authoritySetups[4]);
            }

            if (authoritySetups.Length > 5)
            {
                userInfo.Authorization.PendingActivityAlertDuration = (LANRERIAYesNo)LANRERIAConvert.ToInt(authoritySetups[5]);
            }

            if (authoritySetups.Length > 6)
            {
                userInfo.Authorization.NegativeStock = (LANRERIARestrictAction)LANRERIAConvert.ToInt(authoritySetups[6]);
            }

            if (authoritySetups.Length > 7)
            {
                userInfo.Authorization.NegativeCashBalance = (LANRERIARestrictAction)LANRERIAConvert.ToInt(authoritySetups[7]);
            }

            if (authoritySetups.Length > 8)
            {
                userInfo.Authorization.NegativeBankBalance = (LANRERIANegativeBankAction)LANRERIAConvert.ToInt(authoritySetups[8]);
            }

            if (authoritySetups.Length > 9)
            {
                userInfo.Authorization.BudgetExceed = (LANRERIARestrictAction)LANRERIAConvert.ToInt(authoritySetups[9]);
            }

            if (authoritySetups.Length > 10)
            {
                // Index 10 holds AllowAutoRequisition and index 11 holds AllowPOSCounter, which
                // differs from the order the properties are declared in; the positions follow the
                // stored string.
                userInfo.Authorization.AllowAutoRequisition = (LANRERIAYesNo)LANRERIAConvert.ToInt(authoritySetups[10]);
            }

            if (authoritySetups.Length > 11)
            {
                userInfo.Authorization.AllowPOSCounter = (LANRERIAAllowPOSCounter)LANRERIAConvert.ToInt(authoritySetups[11]);
            }

            userInfo.Initialized = true;

            return userInfo;
        }

        /// <summary>
        /// Returns the three groups to empty, zero, No or None values. Password, UserType, Theme,
        /// Font, WebTheme and Initialized are left untouched, so a reused instance keeps those.
        /// </summary>
        public void ResetUserInfo()
        {
            Basic.ID = Guid.Empty;
            Basic.Name = String.Empty;
            Basic.FullName = String.Empty;
            Basic.CellNo = String.Empty;
            Basic.DefCompanyID = Guid.Empty;
            Basic.Email = String.Empty;
            Basic.EmployeeCVID = Guid.Empty;
            Basic.SalesmanID = Guid.Empty;
            Basic.SalesmanType = LANRERIASalesmanType.None;
            Basic.UserGroupID = Guid.Empty;
            // Goes through the LanguageID setter, which may call SetLangauge.
            Basic.LanguageID = LANRERIALanguageType.English;
            Basic.TimeFrom = null;
            Basic.TimeTo = null;
            Basic.AutoLaunchUI = LANRERIAMenuMaster.NoDefaultUI;
            Basic.DataServiceSessionID = Guid.Empty;
            Basic.PasswordValidUpto = LANRERIAConvert.DBMinimumDate;

            Authorization.AllowBackDateEntry = 0;
            Authorization.AllowPostDateEntry = 0;
            Authorization.AllowCreditLimitsExceed = 0.0;
            Authorization.AllowCreditDaysExceed = 0.0;
            Authorization.AllowRecurringPosting = LANRERIAYesNo.No;
            Authorization.AllowAutoRequisition = LANRERIAYesNo.No;
            Authorization.AllowPOSCounter = LANRERIAAllowPOSCounter.None;
            Authorization.PendingActivityAlertDuration = LANRERIAYesNo.No;
            Authorization.NegativeStock = LANRERIARestrictAction.None;
            Authorization.NegativeCashBalance = LANRERIARestrictAction.None;
            Authorization.NegativeBankBalance = LANRERIANegativeBankAction.None;
            Authorization.BudgetExceed = LANRERIARestrictAction.None;

            //UserCommunication Setting
            CommunicationGroup.MailThrough = FCASMSEmail.None;
            CommunicationGroup.SMSThrough = FCASMSEmail.None;
            CommunicationGroup.MailVia = LANRERIAEmailClientType.None;
            CommunicationGroup.MailServerName = string.Empty;
            CommunicationGroup.PortNo = 0;
            CommunicationGroup.SSLRequired = 0;
            CommunicationGroup.SmtpTimeOut = 0;
            CommunicationGroup.SMSURL = String.Empty;
            CommunicationGroup.EmailPassword = String.Empty;
            CommunicationGroup.MailServerID = Guid.Empty;
            CommunicationGroup.SMSServerID = Guid.Empty;
        }

        /// <summary>
        /// Returns the first failing check as an error type, with userInfo left null. The checks
        /// run in this order: input, user found, group status, user status, weekday, time window,
        /// validity date. Only when all pass is userInfo built and None returned.
        /// </summary>
        public static LANRERIAUserLoginErrorType CheckUserValidity(String strCompanyDBName, String userName, DateTime serverCurrentDate, IFCAUtilityDataAccess iUtilityDataAccess, out LANRERIAUserInfo userInfo)
        {
            userInfo = null;
            // Blank input and a missing data access object return the same error as an unknown
            // user.
            if (String.IsNullOrWhiteSpace(userName) || String.IsNullOrWhiteSpace(strCompanyDBName) || iUtilityDataAccess == null)
            {
                return LANRERIAUserLoginErrorType.IserNameOrPasswordError;
            }

            DataSet userInfoDS = iUtilityDataAccess.GetData(LANRERIAGetQueryType.UtilityGets, LANRERIAGetQuerySubType.FCAGGetQueryTypeSubUserSelection, strCompanyDBName, new Object[] { userName });

            if (LANRERIAValidateData.IsNotValidDataSet(userInfoDS))
            {
                return LANRERIAUserLoginErrorType.IserNameOrPasswordError;
            }

            String password = LANRERIAConvert.ToString(userInfoDS.Tables[0].Rows[0]["Password"]);

            // Check Status
            if (LANRERIAConvert.ToInt32(userInfoDS.Tables[0].Rows[0]["UserGroupStatus"]) != (int)LANRERIAYesNo.Yes)
            {
                return LANRERIAUserLoginErrorType.UserGroupInactive;
            }

            if (LANRERIAConvert.ToInt32(userInfoDS.Tables[0].Rows[0]["Status"]) != (int)LANRERIAYesNo.Yes)
            {
                return LANRERIAUserLoginErrorType.UserInactive;
            }

            // Check Week Days
            int weekDay = LANRERIAConvert.ToInt32(serverCurrentDate.DayOfWeek);
            Char weekDayStatus = LANRERIAConvert.ToString(userInfoDS.Tables[0].Rows[0]["WeekDays"]).ToCharArray()[weekDay];

            if (LANRERIAConvert.ToString(weekDayStatus) != "1")
            {
                return LANRERIAUserLoginErrorType.UserWorkDayError;
            }

            //Check Time
            TimeSpan toTime = LANRERIAConvert.ToDateTime(userInfoDS.Tables[0].Rows[0]["ToTime"]).TimeOfDay;
            TimeSpan fromTime = LANRERIAConvert.ToDateTime(userInfoDS.Tables[0].Rows[0]["FromTime"]).TimeOfDay;

            if ((toTime < DateTime.Now.TimeOfDay) || (DateTime.Now.TimeOfDay < fromTime))
            {
                return LANRERIAUserLoginErrorType.UserWorkTimeError;
            }

            // Only ValidUpto loses its time. If serverCurrentDate carries a time of day, a
            // ValidUpto equal to today's date already fails, while a midnight serverCurrentDate
            // lets it pass.
            if (LANRERIAConvert.ToDateTime(userInfoDS.Tables[0].Rows[0]["ValidUpto"]).Date < serverCurrentDate)
            {
                return LANRERIAUserLoginErrorType.UserValidityError;
            }

            // The profile is built from the same data set that passed the checks, so no second
            // query is made.
            userInfo = GetUserInfo(userInfoDS);

            return LANRERIAUserLoginErrorType.None;
        }
    }
}
