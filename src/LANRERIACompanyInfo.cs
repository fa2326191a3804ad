/*
 * Holds one company's basic, accounting-period and statutory details, filled from one database
 * row. GetCompanyInfo runs several checks in order: the arguments, the company-details query with
 * the company and user IDs, the row's DBName value, whether that database exists, and whether the
 * user is permitted for the company. It returns null at the first check that fails. Only after
 * every check passes does it build an instance around the given data access object, copy the row's
 * columns into the three nested holders and set Initialized to true.
 */
using CaltaNiaUtility;

using System;
using System.Data;

namespace NorlaRex
{
	//  Purpose               :   This class is used to store all the values of Company

	public class LANRERIACompanyInfo : IFCAUtilityData
	{
		/// <summary>
		/// User access object
		/// </summary>
		IFCAUtilityDataAccess m_iUtilityDataAccess;

        /// <summary>
        /// Being private, this constructor stops code outside the class from creating an instance
        /// without a data access object.
        /// </summary>
        private LANRERIACompanyInfo()
        {
        }

        /// <summary>
        /// Stores the data access object as given, with no null check of its own; GetCompanyInfo
        /// rejects a null object before it reaches this constructor.
        /// </summary>
        public LANRERIACompanyInfo(IFCAUtilityDataAccess iUtilityDataAccess)
        {
            m_iUtilityDataAccess = iUtilityDataAccess;
        }

        /// <summary>
        /// Starts as false; GetCompanyInfo sets it only after every field is copied, so an instance
        /// made directly with the public constructor still reports false.
        /// </summary>
        public bool Initialized { get; set; }

		/// <summary>
		/// Identity, address and contact data; state and country are kept both as display names and
		/// as integer IDs, each read from its own column.
		/// </summary>
		public class BasicInfo
		{
			public Guid ID { get; set; }
			public string Name { get; set; }
			public string DBName { get; set; }
			public string PrintName { get; set; }
			public string Alias { get; set; }
			public string Address1 { get; set; }
			public string Address2 { get; set; }
			public string Address3 { get; set; }
			public string City { get; set; }
			public string PIN { get; set; }
			public string State { get; set; }

			public int StateID { get; set; }

			public string Country { get; set; }

			public int CountryID { get; set; }
			
			public string Phone { get; set; }
			public string FAX { get; set; }
			public string Email { get; set; }
			public string HomePage { get; set; }
			public string Localization { get; set; }
			/// <summary>
			/// Filled by casting an integer column to the enum, and a C# enum cast does not check
			/// that the number is a defined member.
			/// </summary>
			public LANRERIAYesNo DivisionApplicable { get; set; }
		}

		/// <summary>
		/// Four from/to date pairs covering the book, accounting, permission and report periods.
		/// </summary>
		public class AccountingInfo
		{
			/// <summary>
			/// Each date starts at the local time of construction rather than DateTime.MinValue.
			/// The eight DateTime.Now calls are separate, so the values can differ by a few ticks.
			/// GetCompanyInfo overwrites all eight.
			/// </summary>
			public AccountingInfo()
			{
				BookPeriodFrom			= System.DateTime.Now;
				BookPeriodTo			= System.DateTime.Now;
				AcctPeriodFrom			= System.DateTime.Now;
				AcctPeriodTo			= System.DateTime.Now;
				PermissionPeriodFrom	= System.DateTime.Now;
				PermissionPeriodTo		= System.DateTime.Now;
				ReportPeriodFrom		= System.DateTime.Now;
				ReportPeriodTo			= System.DateTime.Now;
			}
			public DateTime BookPeriodFrom { get; set; }
			public DateTime BookPeriodTo { get; set; }
			public DateTime AcctPeriodFrom { get; set; }
			public DateTime AcctPeriodTo { get; set; }
			public DateTime PermissionPeriodFrom { get; set; }
			public DateTime PermissionPeriodTo { get; set; }
			public DateTime ReportPeriodFrom { get; set; }
			public DateTime ReportPeriodTo { get; set; }
		}

		/// <summary>
		/// The three holders are created as field initializers, so every new instance starts with
		/// non-null Basic, Accounting and Statutory, though being public fields they can be
		/// reassigned to null.
		/// </summary>
		public BasicInfo		Basic		= new BasicInfo();
		public AccountingInfo	Accounting	= new AccountingInfo();
        public StatutoryInfo    Statutory = new StatutoryInfo();

        /// <summary>
        /// Tax, registration and licence identifiers, all kept as plain strings with no format
        /// checks.
        /// </summary>
        public class StatutoryInfo
        {
            public string PANNo { get; set; }
            public string PANCircle { get; set; }
            public string PANWard { get; set; }
            public string PANAssessOfficer { get; set; }
            public string TAN { get; set; }
            public string TDSPerson { get; set; }
            public string ExempNo { get; set; }
            public string BusiNature { get; set; }
            public string EcoActCode { get; set; }
            public string ServiceRegNo { get; set; }
            public string SerNature { get; set; }
            public string CSTNo { get; set; }
            public string VATNo { get; set; }
            public string TINNo { get; set; }
            public string ECCNo { get; set; }
            public string RegNo { get; set; }
            public string Range { get; set; }
            public string ExciseDivision { get; set; }
            public string Commission { get; set; }
            public string Jurisdiction { get; set; }
            public string ManfacturerCode { get; set; }
            public string LicenceNo { get; set; }
            public string SecBondNo { get; set; }
            public string WHLicNo { get; set; }
            public string GreenCard { get; set; }
            public string EstCode { get; set; }
            public string ESINo { get; set; }
            public string PFNo { get; set; }

        }
		/// <summary>
		/// Returns a fully filled instance, or null when any argument, query result,
		/// database-existence check or permission check fails. For example, passing Guid.Empty as
		/// companyID returns null at once, without any database call.
		/// </summary>
		public static LANRERIACompanyInfo GetCompanyInfo(string strCompanyDBName, Guid companyID, Guid userID, IFCAUtilityDataAccess objUtilityDataAccess)
		{
			// A database name that is only whitespace is treated the same as null or empty.
			if (objUtilityDataAccess == null || companyID == Guid.Empty || userID == Guid.Empty || string.IsNullOrWhiteSpace(strCompanyDBName))
				return null;

			// The query parameters are passed in the order companyID, then userID, and the query
			// runs against the database named by strCompanyDBName.
			DataSet dsResultSet = LANRERIAStaticDataAccessFunctions.GetDataSet(

													objUtilityDataAccess, CaltaNiaUtility.FCADBQueries.LANRERIAGetQueryType.DATASET,
													CaltaNiaUtility.FCADBQueries.LANRERIAGetQuerySubType.COMPANY_DETAILS_OWN, strCompanyDBName,
													new object[] { companyID, userID } , true);

			if(LANRERIAValidateData.IsNotValidDataSet(dsResultSet))
				return null;

			// Only the first row of the first table is read; any further rows are ignored.
			DataRow drfirstRow	= dsResultSet.Tables[0].Rows[0];

			// DBName must be a valid string here because the same value is used next for the
			// existence check and later stored in Basic.DBName.
			if(!LANRERIAValidateData.IsValidString(drfirstRow["DBName"]))
				return null;

			// Checks the company's own database name from the row, together with the database the
			// query ran against.
			if (!LANRERIAStaticDataAccessFunctions.IsDataBaseExists(LANRERIAConvert.ToString(drfirstRow["DBName"]),
																	strCompanyDBName, objUtilityDataAccess))
			{
				// Of all the failure paths in this method, this is the only one that writes to the
				// log, as an Error entry; every other failure returns null silently.
				LANRERIAMessageLogger.LogMessage("LANRERIACompanyInfo.GetCompanyInfo", $"DB does not exists: {LANRERIAConvert.ToString(drfirstRow["DBName"])}",
													System.Diagnostics.EventLogEntryType.Error);

				return null;
			}

			// The permission check comes after the existence check, so a missing database is
			// logged even for a user who would also be refused.
			if(!LANRERIAStaticDataAccessFunctions.IsPermittedCompany(companyID, userID, strCompanyDBName, objUtilityDataAccess ))
				return null;

			// The instance is created only once every check has passed, so this method returns
			// either null or an object filled from the row.
			LANRERIACompanyInfo objCompanyInfo	= new LANRERIACompanyInfo(objUtilityDataAccess);
		
			// The ID comes from the argument, not from the row.
			objCompanyInfo.Basic.ID			= companyID;
			// Column names differ from property names here, for example Name is read from
			// CompanyName and PrintName from PrnHeader.
			objCompanyInfo.Basic.Name		= LANRERIAConvert.ToString(drfirstRow["CompanyName"]);
			objCompanyInfo.Basic.PrintName	= LANRERIAConvert.ToString(drfirstRow["PrnHeader"]);
            objCompanyInfo.Basic.Alias = LANRERIAConvert.ToString(drfirstRow["Alias"]);
            objCompanyInfo.Basic.Address1	= LANRERIAConvert.ToString(drfirstRow["Address1"]);
			objCompanyInfo.Basic.Address2	= LANRERIAConvert.ToString(drfirstRow["Address2"]);
			objCompanyInfo.Basic.Address3	= LANRERIAConvert.ToString(drfirstRow["Address3"]);
			objCompanyInfo.Basic.DBName		= LANRERIAConvert.ToString(drfirstRow["DBName"]);
            objCompanyInfo.Basic.DivisionApplicable = (LANRERIAYesNo)LANRERIAConvert.ToInt(drfirstRow["DivisionApplicable"]);
            // Localization is read from the LCountry column, which is separate from CountryName
            // used for Country.
            objCompanyInfo.Basic.Localization = LANRERIAConvert.ToString(drfirstRow["LCountry"]);
            objCompanyInfo.Basic.City = LANRERIAConvert.ToString(drfirstRow["CityName"]);
            objCompanyInfo.Basic.Country = LANRERIAConvert.ToString(drfirstRow["CountryName"]);
            objCompanyInfo.Basic.State = LANRERIAConvert.ToString(drfirstRow["StateName"]);
            objCompanyInfo.Basic.CountryID = LANRERIAConvert.ToInt(drfirstRow["CountryID"]);
            objCompanyInfo.Basic.StateID = LANRERIAConvert.ToInt(drfirstRow["StateID"]);
            objCompanyInfo.Basic.PIN = LANRERIAConvert.ToString(drfirstRow["PIN"]);
            objCompanyInfo.Basic.Phone = LANRERIAConvert.ToString(drfirstRow["PhoneNo"]);
            objCompanyInfo.Basic.HomePage = LANRERIAConvert.ToString(drfirstRow["HomePage"]);
            objCompanyInfo.Basic.Email = LANRERIAConvert.ToString(drfirstRow["Email"]);
            objCompanyInfo.Basic.FAX	= LANRERIAConvert.ToString(drfirstRow["FaxNo"]);

            // These reads replace the construction-time defaults set in the AccountingInfo
            // constructor.
            objCompanyInfo.Accounting.BookPeriodFrom	= LANRERIAConvert.ToDateTime(drfirstRow["BookPerFrom"]);
			objCompanyInfo.Accounting.BookPeriodTo		= LANRERIAConvert.ToDateTime(drfirstRow["BookPerTo"]);
			objCompanyInfo.Accounting.AcctPeriodFrom	= LANRERIAConvert.ToDateTime(drfirstRow["AccountingPeriodFrom"]);
			objCompanyInfo.Accounting.AcctPeriodTo		= LANRERIAConvert.ToDateTime(drfirstRow["AccountingPeriodTo"]);
			objCompanyInfo.Accounting.PermissionPeriodFrom	
														= LANRERIAConvert.ToDateTime(drfirstRow["PermissionPerFrom"]);
			objCompanyInfo.Accounting.PermissionPeriodTo= LANRERIAConvert.ToDateTime(drfirstRow["PermissionPerTo"]);
			objCompanyInfo.Accounting.ReportPeriodFrom	= LANRERIAConvert.ToDateTime(drfirstRow["ReportFrom"]);
			objCompanyInfo.Accounting.ReportPeriodTo	= LANRERIAConvert.ToDateTime(drfirstRow["ReportTo"]);

            // Several statutory columns use short names, for example PANNo is read from PAN,
            // ServiceRegNo from SerTaxNo, and Range and RegNo from CERange and CERegNo.
            objCompanyInfo.Statutory.BusiNature         = LANRERIAConvert.ToString(drfirstRow["BusiNature"]);
            objCompanyInfo.Statutory.CSTNo              = LANRERIAConvert.ToString(drfirstRow["CST"]);
            objCompanyInfo.Statutory.EcoActCode         = LANRERIAConvert.ToString(drfirstRow["EcoActCode"]);
            objCompanyInfo.Statutory.ExempNo            = LANRERIAConvert.ToString(drfirstRow["FaxNo"]);
            objCompanyInfo.Statutory.PANAssessOfficer   = LANRERIAConvert.ToString(drfirstRow["PANAssessOfficer"]);
            objCompanyInfo.Statutory.PANCircle          = LANRERIAConvert.ToString(drfirstRow["PANCircle"]);
            objCompanyInfo.Statutory.PANNo              = LANRERIAConvert.ToString(drfirstRow["PAN"]);
            objCompanyInfo.Statutory.PANWard            = LANRERIAConvert.ToString(drfirstRow["PANWard"]);
            objCompanyInfo.Statutory.SerNature          = LANRERIAConvert.ToString(drfirstRow["SerNature"]);
            objCompanyInfo.Statutory.ServiceRegNo       = LANRERIAConvert.ToString(drfirstRow["SerTaxNo"]);
            objCompanyInfo.Statutory.TAN                = LANRERIAConvert.ToString(drfirstRow["TAN"]);
            objCompanyInfo.Statutory.TDSPerson          = LANRERIAConvert.ToString(drfirstRow["TDSPerson"]);
            objCompanyInfo.Statutory.TINNo              = LANRERIAConvert.ToString(drfirstRow["TIN"]);
            objCompanyInfo.Statutory.VATNo              = LANRERIAConvert.ToString(drfirstRow["VAT"]);
            objCompanyInfo.Statutory.GreenCard          = LANRERIAConvert.ToString(drfirstRow["CustomGreenCard"]);
            objCompanyInfo.Statutory.LicenceNo          = LANRERIAConvert.ToString(drfirstRow["CustomLicNo"]);
            objCompanyInfo.Statutory.SecBondNo          = LANRERIAConvert.ToString(drfirstRow["CustomSecBondNo"]);
            objCompanyInfo.Statutory.WHLicNo            = LANRERIAConvert.ToString(drfirstRow["CustomWHLicNo"]);
            objCompanyInfo.Statutory.ECCNo              = LANRERIAConvert.ToString(drfirstRow["ECC"]);
            objCompanyInfo.Statutory.Commission         = LANRERIAConvert.ToString(drfirstRow["CEComm"]);
            objCompanyInfo.Statutory.ExciseDivision     = LANRERIAConvert.ToString(drfirstRow["CEDivision"]);
            objCompanyInfo.Statutory.Jurisdiction       = LANRERIAConvert.ToString(drfirstRow["Jurisdiction"]);
            objCompanyInfo.Statutory.ManfacturerCode    = LANRERIAConvert.ToString(drfirstRow["MftCode"]);
            objCompanyInfo.Statutory.Range              = LANRERIAConvert.ToString(drfirstRow["CERange"]);
            objCompanyInfo.Statutory.RegNo              = LANRERIAConvert.ToString(drfirstRow["CERegNo"]);
            objCompanyInfo.Statutory.ESINo              = LANRERIAConvert.ToString(drfirstRow["ESINo"]);
            objCompanyInfo.Statutory.EstCode            = LANRERIAConvert.ToString(drfirstRow["EstCode"]);
            objCompanyInfo.Statutory.PFNo               = LANRERIAConvert.ToString(drfirstRow["PFNo"]);
            // Set last, so Initialized is true only after all three holders have been filled.
            objCompanyInfo.Initialized = true;
			return objCompanyInfo;
		}
	}
}
