/*
 * Serves a WCF download service that turns SQL Server stored-procedure results into zipped XML
 * files in a temporary folder, then hands those files back to the caller in base64 slices. A
 * caller first calls GetDownloadInfo or GetMIDownloadInfo. These dispatch on the request type to a
 * private builder, which runs one procedure through DataLib, names the result tables, writes the
 * DataSet with its schema into the TempFiles folder, zips it with SharpZipLib and returns the zip
 * name, plus a row total for the paged kinds. The caller then pulls that zip slice by slice
 * through GetDownloadFile, and ClearFiles removes temp files created before today. GetNav,
 * GetMINav and GetSensexInfo return their rows directly in the response. Errors during querying
 * and writing are caught and reported through Status, ErrorCode and ErrorDescription rather than
 * thrown to the client.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Bralerio.Shared.DataAccess;
using System.Data;
using System.Data.SqlClient;
using System.ServiceModel.Activation;
using System.Configuration;
using System.Drawing.Imaging;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
namespace WMDownloadService
{
    /// <summary>
    /// Implements IDownloadData and holds no fields, so each call opens its own DataLib and builds
    /// its own file names. Calls share state only through the files left in the TempFiles folder,
    /// which is why the zip name returned by one call can be fetched by later GetDownloadFile
    /// calls.
    /// </summary>
    public class DataDownload : IDownloadData
    {
        #region Private Methods
        
        /// <summary>
        /// Builds the suffix that keeps temp file names apart: the local date as yyMMdd (6
        /// characters) followed by a GUID with its four hyphens stripped (32 hex characters), 38
        /// characters in all. Uniqueness rests on the GUID, so two requests in the same second
        /// still get distinct files; ClearFiles works from file creation time, not from this date
        /// part.
        /// </summary>
        private string AppendUniqueString()
        {
            return DateTime.Now.ToString("yyMMdd") + Guid.NewGuid().ToString().Replace("-", ""); 
        }
        /// <summary>
        /// Builds the full mutual-fund extract for a date range. spMFData is run with NavFromDate
        /// and NavToDate, its result sets are named by SetTableNames, and the whole DataSet is
        /// written as one XML file that is then zipped. Unlike the paged builders, it sets no
        /// TotalCount and strips no columns, so every column the procedure returns reaches the
        /// file.
        /// </summary>
        private DownloadRespInfo GetAllDataDownloadInfo(DownloadReqInfo downloadReqInfo)
        {
            #region  Declarations
            DataLib dataLib = null;
            DataSet ds = null;
            string spName = "spMFData";
            IDbDataParameter[] parameter = null;
            string fileName = "";
            #endregion

            try
            {
                DownloadRespInfo downloadRespInfo;
                downloadRespInfo = new DownloadRespInfo();

                // A new DataLib is opened per call from the DBSourceKey and ConfigFilePath app
                // settings. It is closed in the finally block whichever way the method leaves, so
                // no connection outlives the request.
                dataLib = new DataLib(ConfigurationManager.AppSettings["DBSourceKey"],ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameter = new IDbDataParameter[2];
                // Both bounds go in as DateTime parameters holding the request values as they are;
                // nothing here checks that the from date precedes the to date, so an inverted
                // range reaches the procedure unchanged.
                parameter[0] = new SqlParameter("@fromDate", SqlDbType.DateTime);
                parameter[0].Value = downloadReqInfo.NavFromDate;
                parameter[1] = new SqlParameter("@toDate", SqlDbType.DateTime);
                parameter[1].Value = downloadReqInfo.NavToDate;
                   
                
                // The DataSet returned here must hold at least 30 result sets in the order
                // SetTableNames assumes; the positions, not the column shapes, decide which name
                // each table gets.
                ds = dataLib.ExecuteDataset(CommandType.StoredProcedure, spName, parameter);
                fileName = "FundInformation" + AppendUniqueString() + ".xml";
                // Names are set before WriteXml because table names become the XML element names a
                // client reads back. A DataSet with fewer than 30 tables makes SetTableNames
                // throw, and the call reports Failed.
                SetTableNames(ds);
                // TempFiles is concatenated directly with the file name, so the setting must end
                // with a path separator for the XML to land inside that folder, where
                // GenerateZipFile looks for it. WriteSchema embeds the XSD so the reader can
                // rebuild column types along with the rows.
                ds.WriteXml(ConfigurationManager.AppSettings["TempFiles"] + fileName, XmlWriteMode.WriteSchema);
                // The response carries only the bare zip name, not a path; the caller passes that
                // name back to GetDownloadFile, which joins it to TempFiles again.
                downloadRespInfo.FileName = GenerateZipFile(fileName);
                downloadRespInfo.Status = "Success";
                return downloadRespInfo;
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing config value or too few result tables, yields a
                // fresh response with code 111 and the exception message. FileName stays unset; if
                // the failure came during zipping, the XML file may already exist in TempFiles
                // until ClearFiles removes it.
                return new DownloadRespInfo { Status = "Failed", ErrorCode = "111", ErrorDescription = ex.Message };
            }
            #region Final
            finally
            {
                // Runs after the return value has been computed on both the success and the
                // failure path, so the connection is released even when the catch built the
                // response.
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
            #endregion
        }
        /// <summary>
        /// Same flow as GetAllDataDownloadInfo, for the insurance data. The procedure is addressed
        /// as MIWebServices..spMIData (database, default schema, procedure), its result sets are
        /// named by SetTableNamesMI, and the file gets the MIFundInformation prefix so it can be
        /// told apart from fund files in TempFiles.
        /// </summary>
        private DownloadRespInfo GetMIAllDataDownloadInfo(DownloadReqInfo downloadReqInfo)
        {
            #region  Declarations
            DataLib dataLib = null;
            DataSet ds = null;
            string spName = "MIWebServices..spMIData";
            IDbDataParameter[] parameter = null;
            string fileName = "";
            #endregion

            try
            {
                DownloadRespInfo downloadRespInfo;
                downloadRespInfo = new DownloadRespInfo();

                dataLib = new DataLib(ConfigurationManager.AppSettings["DBSourceKey"], ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameter = new IDbDataParameter[2];
                parameter[0] = new SqlParameter("@fromDate", SqlDbType.DateTime);
                parameter[0].Value = downloadReqInfo.NavFromDate;
                parameter[1] = new SqlParameter("@toDate", SqlDbType.DateTime);
                parameter[1].Value = downloadReqInfo.NavToDate;


                // At least 28 result sets are needed here, in the order SetTableNamesMI lists
                // them; fewer makes the renaming throw before anything is written.
                ds = dataLib.ExecuteDataset(CommandType.StoredProcedure, spName, parameter);
                fileName = "MIFundInformation" + AppendUniqueString() + ".xml";
                SetTableNamesMI(ds);
                ds.WriteXml(ConfigurationManager.AppSettings["TempFiles"] + fileName, XmlWriteMode.WriteSchema);
                downloadRespInfo.FileName = GenerateZipFile(fileName);
                downloadRespInfo.Status = "Success";
                return downloadRespInfo;
            }
            catch (Exception ex)
            {
                // Failures use the same code 111 as the fund builders, so the code alone does not
                // tell which builder failed; ErrorDescription carries the exception text.
                return new DownloadRespInfo { Status = "Failed", ErrorCode = "111", ErrorDescription = ex.Message };
            }
            #region Final
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
            #endregion
        }
        private DownloadRespInfo GetAMCDownloadInfo(DownloadReqInfo downloadReqInfo)
        {
            #region  Declarations
            DataLib dataLib = null;
            DataSet ds = null;
            string spName = "spMFAMCMastDataPaging";
            IDbDataParameter[] parameter = null;
            string fileName = "";
            // Declared outside the try so the catch can fill in this same object instead of
            // creating a new one, which keeps any TotalCount already read.
            DownloadRespInfo downloadRespInfo = null;
            #endregion

            try
            {
                downloadRespInfo = new DownloadRespInfo();

                dataLib = new DataLib(ConfigurationManager.AppSettings["DBSourceKey"], ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameter = new IDbDataParameter[2];
                // From and To are sent unchanged as integers; whether the window bounds are
                // inclusive is decided by the procedure, not here.
                parameter[0] = new SqlParameter("@RowFrom", SqlDbType.Int);
                parameter[0].Value = downloadReqInfo.From;

                parameter[1] = new SqlParameter("@RowTo", SqlDbType.Int);
                parameter[1].Value = downloadReqInfo.To;


                ds = dataLib.ExecuteDataset(CommandType.StoredProcedure, spName, parameter);
                // Shares the FundInformation prefix with the full extract; only the GUID suffix
                // keeps the two kinds of file apart in TempFiles.
                fileName = "FundInformation" + AppendUniqueString() + ".xml"; 
                // Named UMAMCMast, the same element name the full download gives its first table,
                // so a client can parse either file with one mapping.
                ds.Tables[0].TableName = "UMAMCMast";
                // Only the first row's TotalRows is read. An empty window skips this, so
                // TotalCount keeps its default value while Status still reports Success.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    downloadRespInfo.TotalCount = Convert.ToInt32(ds.Tables[0].Rows[0]["TotalRows"]);
                }
                // The paging columns are dropped before writing, so the file holds only data
                // columns. If the procedure does not return both columns, Remove throws and the
                // call reports Failed, even for an empty window.
                ds.Tables[0].Columns.Remove("TotalRows");
                ds.Tables[0].Columns.Remove("RowNumber");
                // The XML stays in TempFiles next to its zip until ClearFiles removes it on a
                // later day.
                ds.WriteXml(ConfigurationManager.AppSettings["TempFiles"] + fileName, XmlWriteMode.WriteSchema);
                downloadRespInfo.FileName = GenerateZipFile(fileName);
                downloadRespInfo.Status = "Success";
                return downloadRespInfo;
            }
            catch (Exception ex)
            {
                // downloadRespInfo was created as the first step of the try, so it exists here.
                // TotalCount may already be set if the failure came after it was read, while
                // FileName is assigned only after zipping succeeds and so stays null on any
                // failure.
                downloadRespInfo.Status = "Failed";
                downloadRespInfo.ErrorCode = "111";
                downloadRespInfo.ErrorDescription = ex.Message;
                return downloadRespInfo;
            }
            #region Final
            finally
            {
                // Closes the connection on every exit, including after the catch has returned its
                // response.
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
            #endregion
        }

        /// <summary>
        /// Paged builder for spMFFundMastDataPaging. Its output table UMFundMast matches index 1 of
        /// the full download, so records from both paths share one element name.
        /// </summary>
        private DownloadRespInfo GetFundDownloadInfo(DownloadReqInfo downloadReqInfo)
        {
            #region  Declarations
            DataLib dataLib = null;
            DataSet ds = null;
            string spName = "spMFFundMastDataPaging";
            IDbDataParameter[] parameter = null;
            string fileName = "";
            DownloadRespInfo downloadRespInfo = null;
            #endregion

            try
            {
                downloadRespInfo = new DownloadRespInfo();

                dataLib = new DataLib(ConfigurationManager.AppSettings["DBSourceKey"], ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameter = new IDbDataParameter[2];
                parameter[0] = new SqlParameter("@RowFrom", SqlDbType.Int);
                // The row window comes from From and To of the same request object that
                // GetDownloadInfo dispatched on Type.
                parameter[0].Value = downloadReqInfo.From;

                parameter[1] = new SqlParameter("@RowTo", SqlDbType.Int);
                parameter[1].Value = downloadReqInfo.To;


                ds = dataLib.ExecuteDataset(CommandType.StoredProcedure, spName, parameter);
                fileName = "FundInformation" + AppendUniqueString() + ".xml"; 
                // The name is fixed here, whatever the procedure called its result set, since
                // WriteXml uses it for every row element.
                ds.Tables[0].TableName = "UMFundMast";
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // For instance, if the procedure reports 12,000 in TotalRows for a 500-row
                    // window, TotalCount is 12,000 and 24 such windows cover the set.
                    downloadRespInfo.TotalCount = Convert.ToInt32(ds.Tables[0].Rows[0]["TotalRows"]);
                }
                // Both helper columns must exist in the result for the removal to succeed; the
                // written file keeps every other column in the order the procedure returned it.
                ds.Tables[0].Columns.Remove("TotalRows");
                ds.Tables[0].Columns.Remove("RowNumber");
                ds.WriteXml(ConfigurationManager.AppSettings["TempFiles"] + fileName, XmlWriteMode.WriteSchema);
                downloadRespInfo.FileName = GenerateZipFile(fileName);
                downloadRespInfo.Status = "Success";
                return downloadRespInfo;
            }
            catch (Exception ex)
            {
                // Failure reuses the object from the try, so the caller sees code 111 and the
                // exception message alongside any TotalCount already read.
                downloadRespInfo.Status = "Failed";
                downloadRespInfo.ErrorCode = "111";
                downloadRespInfo.ErrorDescription = ex.Message;
                return downloadRespInfo;
            }
            #region Final
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
            #endregion
        }

        /// <summary>
        /// Paged builder for spMFFundDetaDataPaging, writing table UMFundDeta, the name index 2 of
        /// the full download also uses.
        /// </summary>
        private DownloadRespInfo GetFundDetaDownloadInfo(DownloadReqInfo downloadReqInfo)
        {
            #region  Declarations
            DataLib dataLib = null;
            DataSet ds = null;
            string spName = "spMFFundDetaDataPaging";
            IDbDataParameter[] parameter = null;
            string fileName = "";
            DownloadRespInfo downloadRespInfo = null;
            #endregion

            try
            {
                downloadRespInfo = new DownloadRespInfo();

                dataLib = new DataLib(ConfigurationManager.AppSettings["DBSourceKey"], ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameter = new IDbDataParameter[2];
                parameter[0] = new SqlParameter("@RowFrom", SqlDbType.Int);
                parameter[0].Value = downloadReqInfo.From;

                parameter[1] = new SqlParameter("@RowTo", SqlDbType.Int);
                parameter[1].Value = downloadReqInfo.To;


                // One result set is expected; only Tables[0] is renamed, trimmed and relied on
                // below, and any further tables would be written with whatever names they carry.
                ds = dataLib.ExecuteDataset(CommandType.StoredProcedure, spName, parameter);
                fileName = "FundInformation" + AppendUniqueString() + ".xml"; 
                // Matches the full-download name at index 2, keeping the two file kinds readable
                // with one mapping.
                ds.Tables[0].TableName = "UMFundDeta";
                if (ds.Tables[0].Rows.Count > 0)
                {
                    downloadRespInfo.TotalCount = Convert.ToInt32(ds.Tables[0].Rows[0]["TotalRows"]);
                }
                // Removing these columns changes the written schema as well as the data, since
                // WriteSchema emits the table as it stands at this point.
                ds.Tables[0].Columns.Remove("TotalRows");
                ds.Tables[0].Columns.Remove("RowNumber");
                ds.WriteXml(ConfigurationManager.AppSettings["TempFiles"] + fileName, XmlWriteMode.WriteSchema);
                downloadRespInfo.FileName = GenerateZipFile(fileName);
                downloadRespInfo.Status = "Success";
                return downloadRespInfo;
            }
            catch (Exception ex)
            {
                // Reports code 111 with the exception text; a failure in Remove, WriteXml or
                // zipping all end here.
                downloadRespInfo.Status = "Failed";
                downloadRespInfo.ErrorCode = "111";
                downloadRespInfo.ErrorDescription = ex.Message;
                return downloadRespInfo;
            }
            #region Final
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
            #endregion
        }

        /// <summary>
        /// Paged builder for spMFFundRetuDataPaging, writing table UMFundRetu, the same name index
        /// 3 of the full download uses.
        /// </summary>
        private DownloadRespInfo GetFundRetuDownloadInfo(DownloadReqInfo downloadReqInfo)
        {
            #region  Declarations
            DataLib dataLib = null;
            DataSet ds = null;
            string spName = "spMFFundRetuDataPaging";
            IDbDataParameter[] parameter = null;
            string fileName = "";
            DownloadRespInfo downloadRespInfo = null;
            #endregion

            try
            {
                downloadRespInfo = new DownloadRespInfo();

                dataLib = new DataLib(ConfigurationManager.AppSettings["DBSourceKey"], ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameter = new IDbDataParameter[2];
                parameter[0] = new SqlParameter("@RowFrom", SqlDbType.Int);
                parameter[0].Value = downloadReqInfo.From;

                parameter[1] = new SqlParameter("@RowTo", SqlDbType.Int);
                parameter[1].Value = downloadReqInfo.To;


                ds = dataLib.ExecuteDataset(CommandType.StoredProcedure, spName, parameter);
                fileName = "FundInformation" + AppendUniqueString() + ".xml"; 
                // Matches index 3 of SetTableNames.
                ds.Tables[0].TableName = "UMFundRetu";
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Convert.ToInt32 throws on a DBNull total, which would send the call to the
                    // catch with Failed.
                    downloadRespInfo.TotalCount = Convert.ToInt32(ds.Tables[0].Rows[0]["TotalRows"]);
                }
                ds.Tables[0].Columns.Remove("TotalRows");
                ds.Tables[0].Columns.Remove("RowNumber");
                // Written with the same separator-free concatenation as the other builders, so
                // TempFiles must end with a separator here as well.
                ds.WriteXml(ConfigurationManager.AppSettings["TempFiles"] + fileName, XmlWriteMode.WriteSchema);
                downloadRespInfo.FileName = GenerateZipFile(fileName);
                downloadRespInfo.Status = "Success";
                return downloadRespInfo;
            }
            catch (Exception ex)
            {
                downloadRespInfo.Status = "Failed";
                downloadRespInfo.ErrorCode = "111";
                downloadRespInfo.ErrorDescription = ex.Message;
                return downloadRespInfo;
            }
            #region Final
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
            #endregion
        }

        /// <summary>
        /// Paged builder for spMFSIPRetuDataPaging, writing table UMSIPRetu, the name index 22 of
        /// the full download uses.
        /// </summary>
        private DownloadRespInfo GetSIPRetuDownloadInfo(DownloadReqInfo downloadReqInfo)
        {
            #region  Declarations
            DataLib dataLib = null;
            DataSet ds = null;
            string spName = "spMFSIPRetuDataPaging";
            IDbDataParameter[] parameter = null;
            string fileName = "";
            DownloadRespInfo downloadRespInfo = null;
            #endregion

            try
            {
                downloadRespInfo = new DownloadRespInfo();

                dataLib = new DataLib(ConfigurationManager.AppSettings["DBSourceKey"], ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameter = new IDbDataParameter[2];
                parameter[0] = new SqlParameter("@RowFrom", SqlDbType.Int);
                parameter[0].Value = downloadReqInfo.From;

                parameter[1] = new SqlParameter("@RowTo", SqlDbType.Int);
                parameter[1].Value = downloadReqInfo.To;

                // The same two window parameters as the other paged fund builders; no date range
                // is sent for this kind.
                ds = dataLib.ExecuteDataset(CommandType.StoredProcedure, spName, parameter);
                fileName = "FundInformation" + AppendUniqueString() + ".xml"; 
                // Matches index 22 of SetTableNames.
                ds.Tables[0].TableName = "UMSIPRetu";
                if (ds.Tables[0].Rows.Count > 0)
                {
                    downloadRespInfo.TotalCount = Convert.ToInt32(ds.Tables[0].Rows[0]["TotalRows"]);
                }
                ds.Tables[0].Columns.Remove("TotalRows");
                ds.Tables[0].Columns.Remove("RowNumber");
                ds.WriteXml(ConfigurationManager.AppSettings["TempFiles"] + fileName, XmlWriteMode.WriteSchema);
                // GenerateZipFile returns the upper-cased zip name that the client later hands to
                // GetDownloadFile.
                downloadRespInfo.FileName = GenerateZipFile(fileName);
                downloadRespInfo.Status = "Success";
                return downloadRespInfo;
            }
            catch (Exception ex)
            {
                downloadRespInfo.Status = "Failed";
                downloadRespInfo.ErrorCode = "111";
                downloadRespInfo.ErrorDescription = ex.Message;
                return downloadRespInfo;
            }
            #region Final
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
            #endregion
        }

        /// <summary>
        /// Paged builder for spMFBSEFundMastDataPaging. Its table is named BSEFundMast, without the
        /// UM prefix, and that name does not appear in SetTableNames, so this kind exists only as a
        /// paged download.
        /// </summary>
        private DownloadRespInfo GetBSEFundMastDownloadInfo(DownloadReqInfo downloadReqInfo)
        {
            #region  Declarations
            DataLib dataLib = null;
            DataSet ds = null;
            string spName = "spMFBSEFundMastDataPaging";
            IDbDataParameter[] parameter = null;
            string fileName = "";
            DownloadRespInfo downloadRespInfo = null;
            #endregion

            try
            {
                downloadRespInfo = new DownloadRespInfo();

                dataLib = new DataLib(ConfigurationManager.AppSettings["DBSourceKey"], ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameter = new IDbDataParameter[2];
                parameter[0] = new SqlParameter("@RowFrom", SqlDbType.Int);
                parameter[0].Value = downloadReqInfo.From;

                parameter[1] = new SqlParameter("@RowTo", SqlDbType.Int);
                parameter[1].Value = downloadReqInfo.To;


                ds = dataLib.ExecuteDataset(CommandType.StoredProcedure, spName, parameter);
                fileName = "FundInformation" + AppendUniqueString() + ".xml";
                // A client must map this element name separately from the UM-prefixed tables.
                ds.Tables[0].TableName = "BSEFundMast";
                if (ds.Tables[0].Rows.Count > 0)
                {
                    downloadRespInfo.TotalCount = Convert.ToInt32(ds.Tables[0].Rows[0]["TotalRows"]);
                }
                ds.Tables[0].Columns.Remove("TotalRows");
                ds.Tables[0].Columns.Remove("RowNumber");
                // Same file prefix as the other fund builders; the GUID suffix alone separates the
                // names.
                ds.WriteXml(ConfigurationManager.AppSettings["TempFiles"] + fileName, XmlWriteMode.WriteSchema);
                downloadRespInfo.FileName = GenerateZipFile(fileName);
                downloadRespInfo.Status = "Success";
                return downloadRespInfo;
            }
            catch (Exception ex)
            {
                downloadRespInfo.Status = "Failed";
                downloadRespInfo.ErrorCode = "111";
                downloadRespInfo.ErrorDescription = ex.Message;
                return downloadRespInfo;
            }
            #region Final
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
            #endregion
        }

        /// <summary>
        /// Paged builder for spMFFundAsseAlloDataPaging, writing table UMFundAsseAllo, the name
        /// index 10 of the full download uses.
        /// </summary>
        private DownloadRespInfo GetFundAsseAlloDownloadInfo(DownloadReqInfo downloadReqInfo)
        {
            #region  Declarations
            DataLib dataLib = null;
            DataSet ds = null;
            string spName = "spMFFundAsseAlloDataPaging";
            IDbDataParameter[] parameter = null;
            string fileName = "";
            DownloadRespInfo downloadRespInfo = null;
            #endregion

            try
            {
                downloadRespInfo = new DownloadRespInfo();

                dataLib = new DataLib(ConfigurationManager.AppSettings["DBSourceKey"], ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameter = new IDbDataParameter[2];
                parameter[0] = new SqlParameter("@RowFrom", SqlDbType.Int);
                parameter[0].Value = downloadReqInfo.From;

                parameter[1] = new SqlParameter("@RowTo", SqlDbType.Int);
                parameter[1].Value = downloadReqInfo.To;


                ds = dataLib.ExecuteDataset(CommandType.StoredProcedure, spName, parameter);
				fileName = "FundInformation" + AppendUniqueString() + ".xml";
                // Matches index 10 of SetTableNames.
                ds.Tables[0].TableName = "UMFundAsseAllo";
                if (ds.Tables[0].Rows.Count > 0)
                {
                    downloadRespInfo.TotalCount = Convert.ToInt32(ds.Tables[0].Rows[0]["TotalRows"]);
                }
                // Done after TotalCount is read, since removing the column first would make the
                // lookup above throw.
                ds.Tables[0].Columns.Remove("TotalRows");
                ds.Tables[0].Columns.Remove("RowNumber");
                ds.WriteXml(ConfigurationManager.AppSettings["TempFiles"] + fileName, XmlWriteMode.WriteSchema);
                downloadRespInfo.FileName = GenerateZipFile(fileName);
                downloadRespInfo.Status = "Success";
                return downloadRespInfo;
            }
            catch (Exception ex)
            {
                downloadRespInfo.Status = "Failed";
                downloadRespInfo.ErrorCode = "111";
                downloadRespInfo.ErrorDescription = ex.Message;
                return downloadRespInfo;
            }
            #region Final
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
            #endregion
        }

        /// <summary>
        /// Paged builder for spMFBSESIPFundMastDataPaging. Its file prefix is SIPFundInformation,
        /// and its table BSESIPFundMast is outside the full-download names.
        /// </summary>
        private DownloadRespInfo GetBSESIPFundMastDownloadInfo(DownloadReqInfo downloadReqInfo)
        {
            #region  Declarations
            DataLib dataLib = null;
            DataSet ds = null;
            string spName = "spMFBSESIPFundMastDataPaging";
            IDbDataParameter[] parameter = null;
            string fileName = "";
            DownloadRespInfo downloadRespInfo = null;
            #endregion

            try
            {
                downloadRespInfo = new DownloadRespInfo();

                dataLib = new DataLib(ConfigurationManager.AppSettings["DBSourceKey"], ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameter = new IDbDataParameter[2];
                parameter[0] = new SqlParameter("@RowFrom", SqlDbType.Int);
                parameter[0].Value = downloadReqInfo.From;

                parameter[1] = new SqlParameter("@RowTo", SqlDbType.Int);
                parameter[1].Value = downloadReqInfo.To;


                ds = dataLib.ExecuteDataset(CommandType.StoredProcedure, spName, parameter);
                // The distinct prefix is carried into the zip name, which becomes
                // SIPFUNDINFORMATION followed by the suffix and .ZIP.
                fileName = "SIPFundInformation" + AppendUniqueString() + ".xml";
                ds.Tables[0].TableName = "BSESIPFundMast";
                if (ds.Tables[0].Rows.Count > 0)
                {
                    downloadRespInfo.TotalCount = Convert.ToInt32(ds.Tables[0].Rows[0]["TotalRows"]);
                }
                ds.Tables[0].Columns.Remove("TotalRows");
                ds.Tables[0].Columns.Remove("RowNumber");
                ds.WriteXml(ConfigurationManager.AppSettings["TempFiles"] + fileName, XmlWriteMode.WriteSchema);
                downloadRespInfo.FileName = GenerateZipFile(fileName);
                downloadRespInfo.Status = "Success";
                return downloadRespInfo;
            }
            catch (Exception ex)
            {
                downloadRespInfo.Status = "Failed";
                downloadRespInfo.ErrorCode = "111";
                downloadRespInfo.ErrorDescription = ex.Message;
                return downloadRespInfo;
            }
            #region Final
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
            #endregion
        }

        /// <summary>
        /// Paged builder for spMFBSESTPFundMastDataPaging, with file prefix STPFundInformation and
        /// table BSESTPFundMast, neither of which the full download uses.
        /// </summary>
        private DownloadRespInfo GetBSESTPFundMastDownloadInfo(DownloadReqInfo downloadReqInfo)
        {
            #region  Declarations
            DataLib dataLib = null;
            DataSet ds = null;
            string spName = "spMFBSESTPFundMastDataPaging";
            IDbDataParameter[] parameter = null;
            string fileName = "";
            DownloadRespInfo downloadRespInfo = null;
            #endregion

            try
            {
                downloadRespInfo = new DownloadRespInfo();

                dataLib = new DataLib(ConfigurationManager.AppSettings["DBSourceKey"], ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameter = new IDbDataParameter[2];
                parameter[0] = new SqlParameter("@RowFrom", SqlDbType.Int);
                parameter[0].Value = downloadReqInfo.From;

                parameter[1] = new SqlParameter("@RowTo", SqlDbType.Int);
                parameter[1].Value = downloadReqInfo.To;


                ds = dataLib.ExecuteDataset(CommandType.StoredProcedure, spName, parameter);
                // Upper-cased later by GenerateZipFile, so the returned name starts with
                // STPFUNDINFORMATION.
                fileName = "STPFundInformation" + AppendUniqueString() + ".xml";
                ds.Tables[0].TableName = "BSESTPFundMast";
                if (ds.Tables[0].Rows.Count > 0)
                {
                    downloadRespInfo.TotalCount = Convert.ToInt32(ds.Tables[0].Rows[0]["TotalRows"]);
                }
                ds.Tables[0].Columns.Remove("TotalRows");
                ds.Tables[0].Columns.Remove("RowNumber");
                ds.WriteXml(ConfigurationManager.AppSettings["TempFiles"] + fileName, XmlWriteMode.WriteSchema);
                downloadRespInfo.FileName = GenerateZipFile(fileName);
                downloadRespInfo.Status = "Success";
                return downloadRespInfo;
            }
            catch (Exception ex)
            {
                downloadRespInfo.Status = "Failed";
                downloadRespInfo.ErrorCode = "111";
                downloadRespInfo.ErrorDescription = ex.Message;
                return downloadRespInfo;
            }
            #region Final
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
            #endregion
        }
        /// <summary>
        /// Renames the result sets of spMIData by position, indices 0 to 27, so this list must
        /// follow the order in which the procedure returns its result sets; nothing checks column
        /// shapes. GetMISynchDownloadInfo gives single-table downloads these same names, so
        /// renaming an entry here means renaming its case there too. A DataSet with fewer tables
        /// throws at the first missing index, and the caller reports Failed.
        /// </summary>
        private void SetTableNamesMI(DataSet dataset)
        {

            dataset.Tables[0].TableName = "UXInsuMast";
            dataset.Tables[1].TableName = "UXProdMast";
            dataset.Tables[2].TableName = "UXRideMast";
            dataset.Tables[3].TableName = "UXFundMast";
            dataset.Tables[4].TableName = "UXFundRetu";
            dataset.Tables[5].TableName = "UXFundBencMast";
            dataset.Tables[6].TableName = "UXFundBencMapp";
            dataset.Tables[7].TableName = "UXFundBencRetu";
            dataset.Tables[8].TableName = "UXFundBencNAVHist";
            dataset.Tables[9].TableName = "UXProdFundMapp";
            dataset.Tables[10].TableName = "UXFundManaChar";
            dataset.Tables[11].TableName = "UXNAVHist";
            dataset.Tables[12].TableName = "UXProdCashFlowMast";
            dataset.Tables[13].TableName = "UXProdFeat";
            dataset.Tables[14].TableName = "UXProdFeatHealth";
            dataset.Tables[15].TableName = "UXProdFeatULIP";
            dataset.Tables[16].TableName = "UXULIPCalcRules";
            dataset.Tables[17].TableName = "UXProdRideMapp";
            dataset.Tables[18].TableName = "UXProdGrouNameMapp";
            dataset.Tables[19].TableName = "UXProdMapp";
            dataset.Tables[20].TableName = "UXProdPremLimi";
            dataset.Tables[21].TableName = "UXProdBrocMast";
            dataset.Tables[22].TableName = "UXProdAddiInfo";
            dataset.Tables[23].TableName = "UXULIPProd";
            dataset.Tables[24].TableName = "UXMortChar";
            dataset.Tables[25].TableName = "UXPoliAdmiChar";
            dataset.Tables[26].TableName = "UXULIPMiscCharges";
            dataset.Tables[27].TableName = "UXPremAllocChar";
        }
        /// <summary>
        /// Renames the result sets of spMFData by position, indices 0 to 29, in the order the
        /// procedure returns them. Several paged builders reuse these names (UMAMCMast, UMFundMast,
        /// UMFundDeta, UMFundRetu, UMSIPRetu, UMFundAsseAllo), so changing one here alters the
        /// element name a client sees in only one of the two file kinds.
        /// </summary>
        private void SetTableNames(DataSet dataset)
        {

            dataset.Tables[0].TableName = "UMAMCMast";
            dataset.Tables[1].TableName = "UMFundMast";
            dataset.Tables[2].TableName = "UMFundDeta";
            dataset.Tables[3].TableName = "UMFundRetu";
            dataset.Tables[4].TableName = "UMBencMast";
            dataset.Tables[5].TableName = "UMBencRetu";
            dataset.Tables[6].TableName = "UMBonUMast";
            dataset.Tables[7].TableName = "UMCompMast";
            dataset.Tables[8].TableName = "UMDiviMast";
            dataset.Tables[9].TableName = "UMDuplFund";
            dataset.Tables[10].TableName = "UMFundAsseAllo";
            dataset.Tables[11].TableName = "UMFundCateMast";
            dataset.Tables[12].TableName = "UMFundClasMast";
            dataset.Tables[13].TableName = "UMFundSubCateMast";
            dataset.Tables[14].TableName = "UMHoliMast";
            dataset.Tables[15].TableName = "UMInduMast";
            dataset.Tables[16].TableName = "UMInduSectMast";
            dataset.Tables[17].TableName = "UMInveTypeMast";
            dataset.Tables[18].TableName = "UMNAV";
            dataset.Tables[19].TableName = "UMRegiMast";
            dataset.Tables[20].TableName = "UMNJFundMast";
            dataset.Tables[21].TableName = "UMNJFundMapMast";
            dataset.Tables[22].TableName = "UMSIPRetu";
            dataset.Tables[23].TableName = "UMEventList";
            dataset.Tables[24].TableName = "UMEvents";
            dataset.Tables[25].TableName = "UMFundVariantRTA";
            dataset.Tables[26].TableName = "UMFundGrouMast";
            dataset.Tables[27].TableName = "UMComposition";
            dataset.Tables[28].TableName = "UMFundLoad";
            dataset.Tables[29].TableName = "UMFundLoadText";
        }
        /// <summary>
        /// Zips one XML file already written to TempFiles and returns the zip's bare file name. For
        /// example, FundInformationab12.xml becomes FUNDINFORMATIONAB12.ZIP. The catch only
        /// rethrows, so any SharpZipLib or I/O error reaches the calling builder's catch, which
        /// reports Failed.
        /// </summary>
        private string GenerateZipFile(string fileName)
        {
            string zipFileName = string.Empty;
            try
            {
                // ToUpper runs before Replace so that the match on .XML works whatever case the
                // extension had; the whole returned name is therefore upper case.
                zipFileName = fileName.ToUpper().Replace(".XML", ".ZIP");
                FastZip fastZip = new FastZip();
                // FastZip.CreateZip takes the target zip path, the source directory, a recurse
                // flag and a file filter. The XML name is used as the filter so the zip picks up
                // that file from a folder shared with other temporary files, and with recurse set,
                // subfolders of TempFiles are searched as well.
                fastZip.CreateZip(ConfigurationManager.AppSettings["TempFiles"] + zipFileName, ConfigurationManager.AppSettings["TempFiles"], true, fileName);
                return zipFileName;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
            }
        }
        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Public entry for fetching a zip produced by one of the builders, one 1 MiB slice per
        /// call, with Position counting from 1. Status is set to Success whenever GetFileInChunks
        /// returns, so a caller must also inspect File. It holds base64 data, the text File Not
        /// Found when the name resolves outside TempFiles or does not exist, or null when Position
        /// is below 1 or past the end.
        /// </summary>
        public RespFileInfo GetDownloadFile(ReqFileInfo reqFileInfo)
        {
            RespFileInfo downloadResponseContract = null;
            try
            {
                // This first object exists only so the catch has something to fill if
                // GetFileInChunks throws; on success it is replaced by the object GetFileInChunks
                // returns.
                downloadResponseContract = new RespFileInfo();
                downloadResponseContract = GetFileInChunks(reqFileInfo.Position, reqFileInfo.FileName);
                downloadResponseContract.Status = "Success";
                return downloadResponseContract;
            }
            catch (Exception ex)
            {
                // Failure uses code 2222, distinct from the 111 of the data builders, and the
                // returned object carries no file data or sizes.
                downloadResponseContract.Status = "Failed";
                downloadResponseContract.ErrorCode = "2222";
                downloadResponseContract.ErrorDescription = ex.Message;
            }
            return downloadResponseContract;
        }

        /// <summary>
        /// Returns the pos-th slice of a file in TempFiles, base64-encoded, together with the
        /// file's total length and the count of whole 1 MiB slices. Slices are numbered from 1, and
        /// slice pos starts at byte (pos − 1) × 1,048,576. Exceptions are rethrown to
        /// GetDownloadFile, which turns them into a Failed response.
        /// </summary>
        private RespFileInfo GetFileInChunks(int pos, string fileName)
        {
            // 1,048,576 bytes is 1 MiB. It serves both as the slice size and as the divisor for
            // ChunkSize, so changing it changes both at once.
            const int bufferSize = 1048576;
            RespFileInfo respFileInfo = null;
            try
            {
                respFileInfo = new RespFileInfo();
                // The requested name is joined to the folder with a backslash; IsWithinFolder then
                // resolves the result to decide whether it still points inside TempFiles.
                string filePath = ConfigurationManager.AppSettings["TempFiles"] + "\\" + fileName;
                byte[] chunk = null;
                // The folder test runs before File.Exists, so a name that resolves outside
                // TempFiles is reported as File Not Found whether or not such a file exists.
                if (IsWithinFolder(ConfigurationManager.AppSettings["TempFiles"], filePath) && File.Exists(filePath))
                {
                    using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                    {
                        // TotalSize is the full byte length and is set for every position,
                        // including positions that return no data.
                        respFileInfo.TotalSize = fileStream.Length;
                        // ChunkSize is the count of full 1 MiB slices, rounded down. For a
                        // 2,500,000-byte file it is 2, and the remaining 402,848 bytes are served
                        // as position 3, so TotalSize is needed to know whether a trailing partial
                        // slice exists.
                        respFileInfo.ChunkSize = Convert.ToInt32(respFileInfo.TotalSize / bufferSize);
                        // Positions below 1 skip the read entirely, leaving File null.
                        if (pos >= 1)
                        {
                            // A position whose start offset is at or past the end also leaves File
                            // null; for a 2,500,000-byte file, position 4 would start at 3,145,728
                            // and returns nothing.
                            if (((pos - 1) * bufferSize) < fileStream.Length)
                            {
                                fileStream.Seek((pos - 1) * bufferSize, SeekOrigin.Begin);
                                // A full slice is read when the slice end falls within the file;
                                // otherwise only the tail is read. Position 3 of a 2,500,000-byte
                                // file seeks to 2,097,152 and sizes its buffer to 402,848 bytes.
                                if ((pos * bufferSize) <= fileStream.Length)
                                {
                                    chunk = new byte[bufferSize];
                                    fileStream.Read(chunk, 0, bufferSize);
                                }
                                else
                                {
                                    chunk = new byte[fileStream.Length - ((pos - 1) * bufferSize)];
                                    fileStream.Read(chunk, 0, (int)(fileStream.Length - ((pos - 1) * bufferSize)));
                                }
                                // Base64 grows the payload by a third, so a full 1,048,576-byte
                                // slice travels as 1,398,104 characters.
                                respFileInfo.File = Convert.ToBase64String(chunk);
                            }
                        }
                    }
                }
                else
                {
                    // Also reached when the path is inside the folder but the file is gone, for
                    // example after ClearFiles removed it on a later day. TotalSize and ChunkSize
                    // keep their defaults here.
                    respFileInfo.File = "File Not Found";
                } 
            }
            catch
            {
                throw;
            }
            return respFileInfo;
        }

        /// <summary>
        /// Resolves both paths to absolute form, which collapses .. segments, and accepts the path
        /// only if it begins with the folder plus a trailing separator, compared without regard to
        /// case. The length test rejects the folder itself. Example: folder C:\Temp with the name
        /// ..\other.txt resolves to C:\other.txt, which does not start with C:\Temp\, so the result
        /// is false.
        /// </summary>
        private static bool IsWithinFolder(string folder, string path)
        {
            // Appending the separator before resolving stops a sibling such as C:\TempOld from
            // passing the prefix test for C:\Temp.
            string baseFull = Path.GetFullPath(folder + "\\");
            string full = Path.GetFullPath(path);
            return full.Length > baseFull.Length && full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Deletes every file in TempFiles whose creation date is earlier than today's local date,
        /// so files built today survive regardless of how many hours old they are. Any exception
        /// ends the loop early and is swallowed, leaving later files in place. The method returns
        /// true in all cases, so the result does not show whether anything was deleted.
        /// </summary>
        public bool ClearFiles()
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(ConfigurationManager.AppSettings["TempFiles"]);
                // A missing folder is not an error; nothing is deleted and the method still
                // returns true.
                if (di.Exists)
                {
                    DateTime today = DateTime.Today;
                    foreach (FileInfo file in di.GetFiles())
                    {
                        // Only dates are compared: a file created at 23:59 yesterday is deleted at
                        // 00:01 today, while one created at 00:01 today is kept until tomorrow.
                        if (file.CreationTime.Date < today.Date)
                        {
                            file.Delete();
                        }
                    }
                }
            }
            catch
            {

            }
            return true;
        }

        /// <summary>
        /// Returns NAV rows inline rather than as a file. spMFFundNavDataPaging is called with a
        /// row window and a date range, and each row's NavDetails value is added as a string to
        /// NavDetails. TotalCount comes from TotalRows of the first row, as in the paged builders.
        /// </summary>
        public NavRespInfo GetNav(NavReqInfo navReqInfo)
        {
            #region  Declarations
            DataLib dataLib = null;
            DataSet ds = null;
            string spName = "spMFFundNavDataPaging";
            IDbDataParameter[] parameter = null;
            NavRespInfo downloadResponseContract = null;
            #endregion

            try
            {
                downloadResponseContract = new NavRespInfo();
                // The list is created before the query so that even a Failed response carries an
                // empty list rather than null.
                downloadResponseContract.NavDetails = new List<string>();

                dataLib = new DataLib(ConfigurationManager.AppSettings["DBSourceKey"], ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameter = new IDbDataParameter[4];
                parameter[0] = new SqlParameter("@RowFrom", SqlDbType.Int);
                parameter[0].Value = navReqInfo.From;

                parameter[1] = new SqlParameter("@RowTo", SqlDbType.Int);
                parameter[1].Value = navReqInfo.To;

                parameter[2] = new SqlParameter("@From", SqlDbType.DateTime);
                // FromDate and ToDate pass through Convert.ToDateTime; a value it cannot convert
                // throws, and the call reports Failed with code 111.
                parameter[2].Value = Convert.ToDateTime(navReqInfo.FromDate);

                parameter[3] = new SqlParameter("@To", SqlDbType.DateTime);
                parameter[3].Value = Convert.ToDateTime(navReqInfo.ToDate);

                ds = dataLib.ExecuteDataset(CommandType.StoredProcedure, spName, parameter);
                // This name does not reach the client, since the response is built from row values
                // only and the DataSet is never written.
                ds.Tables[0].TableName = "UMNAV";
                if (ds.Tables[0].Rows.Count > 0)
                {
                    downloadResponseContract.TotalCount = Convert.ToInt32(ds.Tables[0].Rows[0]["TotalRows"]);
                }
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Convert.ToString turns a DBNull cell into an empty string, so null
                    // NavDetails appear as empty entries rather than being skipped.
                    downloadResponseContract.NavDetails.Add(Convert.ToString(row["NavDetails"]));
                }
                downloadResponseContract.Status = "Success";
                return downloadResponseContract;
            }
            catch (Exception ex)
            {
                // NavDetails may already hold some rows if the failure came partway through the
                // loop.
                downloadResponseContract.Status = "Failed";
                downloadResponseContract.ErrorCode = "111";
                downloadResponseContract.ErrorDescription = ex.Message;
                return downloadResponseContract;
            }
            #region Final
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
            #endregion
        }
        
        /// <summary>
        /// Dispatches on the integer Type to the builder for that data set. There is no default
        /// case, so a Type matching none of the listed DownloadType values returns null rather than
        /// a Failed response.
        /// </summary>
        public DownloadRespInfo GetDownloadInfo(DownloadReqInfo downloadReqInfo)
        {
            DownloadRespInfo downloadRespInfo = null;
            switch (downloadReqInfo.Type)
            {
                case (int)DownloadType.All:
                    downloadRespInfo = GetAllDataDownloadInfo(downloadReqInfo);
                    break;
                case (int)DownloadType.AMC:
                    downloadRespInfo = GetAMCDownloadInfo(downloadReqInfo);
                    break;
                case (int)DownloadType.Fund:
                    downloadRespInfo = GetFundDownloadInfo(downloadReqInfo);
                    break;
                case (int)DownloadType.FundDeta:
                    downloadRespInfo = GetFundDetaDownloadInfo(downloadReqInfo);
                    break;
                case (int)DownloadType.FundRetu:
                    downloadRespInfo = GetFundRetuDownloadInfo(downloadReqInfo);
                    break;
                case (int)DownloadType.SIPRetu:
                    downloadRespInfo = GetSIPRetuDownloadInfo(downloadReqInfo);
                    break;
                case (int)DownloadType.BSEFund:
                    downloadRespInfo = GetBSEFundMastDownloadInfo(downloadReqInfo);
                    break;
                case (int)DownloadType.BSESIP:
                    downloadRespInfo = GetBSESIPFundMastDownloadInfo(downloadReqInfo);
                    break;
                case (int)DownloadType.FundAsseAllo:
                    downloadRespInfo = GetFundAsseAlloDownloadInfo(downloadReqInfo);
                    break;
                // FundISIN is served by GetFundISINDownloadInfo, defined at the end of the class.
                case (int)DownloadType.FundISIN:
                    downloadRespInfo = GetFundISINDownloadInfo(downloadReqInfo);
                    break;
                case (int)DownloadType.BSESTP:
                    downloadRespInfo = GetBSESTPFundMastDownloadInfo(downloadReqInfo);
                    break;
            }
            return downloadRespInfo;
        }

        /// <summary>
        /// MIAll builds the full multi-table insurance file; every other MIType goes to the paged
        /// single-table builder, which also passes MaxID to the procedure.
        /// </summary>
        public DownloadRespInfo GetMIDownloadInfo(DownloadReqInfo downloadReqInfo)
        {
            DownloadRespInfo downloadRespInfo = null;
            if (downloadReqInfo.MIType == (int)MITypes.MIAll)
                downloadRespInfo = GetMIAllDataDownloadInfo(downloadReqInfo);
            else
                downloadRespInfo = GetMISynchDownloadInfo(downloadReqInfo);

            return downloadRespInfo;
        }

        public NavRespInfo GetMINav(NavReqInfo navReqInfo)
        {
            #region  Declarations
            DataLib dataLib = null;
            DataSet ds = null;
            string spName = "MIWebServices..spMINAVHistDataPaging";
            IDbDataParameter[] parameter = null;
            NavRespInfo downloadResponseContract = null;
            #endregion

            try
            {
                downloadResponseContract = new NavRespInfo();
                downloadResponseContract.NavDetails = new List<string>();

                dataLib = new DataLib(ConfigurationManager.AppSettings["DBSourceKey"], ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameter = new IDbDataParameter[5];
                parameter[0] = new SqlParameter("@RowFrom", SqlDbType.Int);
                parameter[0].Value = navReqInfo.From;

                parameter[1] = new SqlParameter("@RowTo", SqlDbType.Int);
                parameter[1].Value = navReqInfo.To;

                parameter[2] = new SqlParameter("@From", SqlDbType.DateTime);
                parameter[2].Value = Convert.ToDateTime(navReqInfo.FromDate);

                parameter[3] = new SqlParameter("@To", SqlDbType.DateTime);
                parameter[3].Value = Convert.ToDateTime(navReqInfo.ToDate);

                // @ID is the only parameter beyond those GetNav sends; how MaxID restricts the
                // rows is decided by the procedure.
                parameter[4] = new SqlParameter("@ID", SqlDbType.Int);
                parameter[4].Value = navReqInfo.MaxID;

                ds = dataLib.ExecuteDataset(CommandType.StoredProcedure, spName, parameter);
                // As in GetNav, the name is not sent anywhere; only the row values are copied into
                // the response.
                ds.Tables[0].TableName = "UXNAVHist";
                if (ds.Tables[0].Rows.Count > 0)
                {
                    downloadResponseContract.TotalCount = Convert.ToInt32(ds.Tables[0].Rows[0]["TotalRows"]);
                }
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    downloadResponseContract.NavDetails.Add(Convert.ToString(row["NavDetails"]));
                }
                downloadResponseContract.Status = "Success";
                return downloadResponseContract;
            }
            catch (Exception ex)
            {
                downloadResponseContract.Status = "Failed";
                downloadResponseContract.ErrorCode = "111";
                downloadResponseContract.ErrorDescription = ex.Message;
                return downloadResponseContract;
            }
            #region Final
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
            #endregion
        }

        /// <summary>
        /// Paged builder for a single insurance table chosen by MIType. The first switch picks the
        /// procedure and the second picks the table name for the same MIType. A new type therefore
        /// needs a case in both, and its table name should match the one SetTableNamesMI gives the
        /// same table in the full download.
        /// </summary>
        private DownloadRespInfo GetMISynchDownloadInfo(DownloadReqInfo downloadReqInfo)
        {
            #region  Declarations
            DataLib dataLib = null;
            DataSet ds = null;
            string spName = "";
            IDbDataParameter[] parameter = null;
            string fileName = "";
            DownloadRespInfo downloadRespInfo = null;
            #endregion

            try
            {
                downloadRespInfo = new DownloadRespInfo();

                // Procedure names here are bare; the database prefix is added at the call below.
                switch (downloadReqInfo.MIType)
                {
                    case (int)MITypes.MIInsur:
                        spName = "spMIInsuMastDataPaging";
                        break;
                    case (int)MITypes.MIProdMast:
                        spName = "spMIProdMastDataPaging";
                        break;
                    case (int)MITypes.MIRideMast:
                        spName = "spMIRideMastDataPaging";
                        break;
                    case (int)MITypes.MIFundMast:
                        spName = "spMIFundMastDataPaging";
                        break;
                    case (int)MITypes.MIFundRetu:
                        spName = "spMIFundRetuDataPaging";
                        break;
                    case (int)MITypes.MIFundBench:
                        spName = "spMIFundBencDataPaging";
                        break;
                    case (int)MITypes.MIFundBenchMapp:
                        spName = "spMIFundBencMappDataPaging";
                        break;
                    case (int)MITypes.MIFundBenchRetu:
                        spName = "spMIFundBencRetuDataPaging";
                        break;
                    case (int)MITypes.MIFundBenchNAVHist:
                        spName = "spMIFundBencNAVHistDataPaging";
                        break;
                    case (int)MITypes.MIProdFundMapp:
                        spName = "spMIProdFundMappDataPaging";
                        break;
                    case (int)MITypes.MIFundManaChar:
                        spName = "spMIFundManaCharDataPaging";
                        break;
                    case (int)MITypes.MINAVHist:
                        spName = "spMINAVHistDataPaging";
                        break;
                    case (int)MITypes.MIProdCashFlowMast:
                        // This name has no Data segment, unlike its neighbours, and is sent
                        // exactly as written.
                        spName = "spMIProdCashFlowMastPaging";
                        break;
                    case (int)MITypes.MIProdFeat:
                        spName = "spMIProdFeatDataPaging";
                        break;
                    case (int)MITypes.MIProdFeatHealth:
                        spName = "spMIProdFeatHealthDataPaging";
                        break;
                    case (int)MITypes.MIProdFeatULIP:
                        spName = "spMIProdFeatULIPDataPaging";
                        break;
                    case (int)MITypes.MIULIPCalcRules:
                        spName = "spMIULIPCalcRulesDataPaging";
                        break;
                    case (int)MITypes.MIProdRideMapp:
                        spName = "spMIProdRideMappDataPaging";
                        break;
                    case (int)MITypes.MIProdGrouNameMapp:
                        spName = "spMIProdGrouNameMappDataPaging";
                        break;
                    case (int)MITypes.MIProdMapp:
                        spName = "spMIProdMappDataPaging";
                        break;
                    case (int)MITypes.MIProdPremLimi:
                        spName = "spMIProdPremLimiDataPaging";
                        break;
                    case (int)MITypes.MIProdBrocMast:
                        spName = "spMIProdBrocMastDataPaging";
                        break;
                    case (int)MITypes.MIProdAddiInfo:
                        spName = "spMIProdAddiInfoDataPaging";
                        break;
                    case (int)MITypes.MIULIPProd:
                        spName = "spMIULIPProdDataPaging";
                        break;
                    case (int)MITypes.MIMortChar:
                        spName = "spMIMortCharDataPaging";
                        break;
                    case (int)MITypes.MIPoliAdmiChar:
                        spName = "spMIPoliAdmiCharDataPaging";
                        break;
                    case (int)MITypes.MIULIPMiscCharges:
                        spName = "spMIULIPMiscChargesDataPaging";
                        break;
                    case (int)MITypes.MIPremAllocChar:
                        spName = "spMIPremAllocCharDataPaging";
                        break;
                }

                dataLib = new DataLib(ConfigurationManager.AppSettings["DBSourceKey"], ConfigurationManager.AppSettings["ConfigFilePath"]);
                // Three parameters: the row window plus @ID from MaxID.
                parameter = new IDbDataParameter[3];
                parameter[0] = new SqlParameter("@RowFrom", SqlDbType.Int);
                parameter[0].Value = downloadReqInfo.From;

                parameter[1] = new SqlParameter("@RowTo", SqlDbType.Int);
                parameter[1].Value = downloadReqInfo.To;

                parameter[2] = new SqlParameter("@ID", SqlDbType.Int);
                parameter[2].Value = downloadReqInfo.MaxID;

                // The two dots form a database-qualified name with the default schema, so every
                // procedure selected above is looked up in the MIWebServices database.
                ds = dataLib.ExecuteDataset(CommandType.StoredProcedure, "MIWebServices.." + spName, parameter);
                // All single-table insurance files share the MIFundInformation prefix with the
                // full insurance extract; the GUID suffix keeps them apart.
                fileName = "MIFundInformation" + AppendUniqueString() + ".xml"; 

                // The table names follow SetTableNamesMI positions 0 to 27 in the same order, one
                // case per MIType.
                switch (downloadReqInfo.MIType)
                {
                    case (int)MITypes.MIInsur:
                        ds.Tables[0].TableName = "UXInsuMast";
                        break;
                    case (int)MITypes.MIProdMast:
                        ds.Tables[0].TableName = "UXProdMast";
                        break;
                    case (int)MITypes.MIRideMast:
                        ds.Tables[0].TableName = "UXRideMast";
                        break;
                    case (int)MITypes.MIFundMast:
                        ds.Tables[0].TableName = "UXFundMast";
                        break;
                    case (int)MITypes.MIFundRetu:
                        ds.Tables[0].TableName = "UXFundRetu";
                        break;
                    case (int)MITypes.MIFundBench:
                        ds.Tables[0].TableName = "UXFundBencMast";
                        break;
                    case (int)MITypes.MIFundBenchMapp:
                        ds.Tables[0].TableName = "UXFundBencMapp";
                        break;
                    case (int)MITypes.MIFundBenchRetu:
                        ds.Tables[0].TableName = "UXFundBencRetu";
                        break;
                    case (int)MITypes.MIFundBenchNAVHist:
                        ds.Tables[0].TableName = "UXFundBencNAVHist";
                        break;
                    case (int)MITypes.MIProdFundMapp:
                        ds.Tables[0].TableName = "UXProdFundMapp";
                        break;
                    case (int)MITypes.MIFundManaChar:
                        ds.Tables[0].TableName = "UXFundManaChar";
                        break;
                    case (int)MITypes.MINAVHist:
                        ds.Tables[0].TableName = "UXNAVHist";
                        break;
                    case (int)MITypes.MIProdCashFlowMast:
                        ds.Tables[0].TableName = "UXProdCashFlowMast";
                        break;
                    case (int)MITypes.MIProdFeat:
                        ds.Tables[0].TableName = "UXProdFeat";
                        break;
                    case (int)MITypes.MIProdFeatHealth:
                        ds.Tables[0].TableName = "UXProdFeatHealth";
                        break;
                    case (int)MITypes.MIProdFeatULIP:
                        ds.Tables[0].TableName = "UXProdFeatULIP";
                        break;
                    case (int)MITypes.MIULIPCalcRules:
                        ds.Tables[0].TableName = "UXULIPCalcRules";
                        break;
                    case (int)MITypes.MIProdRideMapp:
                        ds.Tables[0].TableName = "UXProdRideMapp";
                        break;
                    case (int)MITypes.MIProdGrouNameMapp:
                        ds.Tables[0].TableName = "UXProdGrouNameMapp";
                        break;
                    case (int)MITypes.MIProdMapp:
                        ds.Tables[0].TableName = "UXProdMapp";
                        break;
                    case (int)MITypes.MIProdPremLimi:
                        ds.Tables[0].TableName = "UXProdPremLimi";
                        break;
                    case (int)MITypes.MIProdBrocMast:
                        ds.Tables[0].TableName = "UXProdBrocMast";
                        break;
                    case (int)MITypes.MIProdAddiInfo:
                        ds.Tables[0].TableName = "UXProdAddiInfo";
                        break;
                    case (int)MITypes.MIULIPProd:
                        ds.Tables[0].TableName = "UXULIPProd";
                        break;
                    case (int)MITypes.MIMortChar:
                        ds.Tables[0].TableName = "UXMortChar";
                        break;
                    case (int)MITypes.MIPoliAdmiChar:
                        ds.Tables[0].TableName = "UXPoliAdmiChar";
                        break;
                    case (int)MITypes.MIULIPMiscCharges:
                        ds.Tables[0].TableName = "UXULIPMiscCharges";
                        break;
                    case (int)MITypes.MIPremAllocChar:
                        ds.Tables[0].TableName = "UXPremAllocChar";
                        break;
                }
                // As in the fund paged builders, TotalCount comes from the first row only and
                // keeps its default for an empty window.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    downloadRespInfo.TotalCount = Convert.ToInt32(ds.Tables[0].Rows[0]["TotalRows"]);
                }
                // Both paging columns must be present in every one of these procedures' results,
                // or Remove throws and the call reports Failed.
                ds.Tables[0].Columns.Remove("TotalRows");
                ds.Tables[0].Columns.Remove("RowNumber");
                // The same TempFiles concatenation as the other builders; the zip that follows is
                // what the caller fetches.
                ds.WriteXml(ConfigurationManager.AppSettings["TempFiles"] + fileName, XmlWriteMode.WriteSchema);
                downloadRespInfo.FileName = GenerateZipFile(fileName);
                downloadRespInfo.Status = "Success";
                return downloadRespInfo;
            }
            catch (Exception ex)
            {
                // Code 111 again, and TotalCount may already be set if the failure came after it
                // was read.
                downloadRespInfo.Status = "Failed";
                downloadRespInfo.ErrorCode = "111";
                downloadRespInfo.ErrorDescription = ex.Message;
                return downloadRespInfo;
            }
            #region Final
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
            #endregion
        }

        public SensexOutputInfo GetSensexInfo(SensexInputInfo sensexInputInfo)
        {
            #region  Declarations
            DataLib dataLib = null;
            DataSet ds = null;
            string spName = "spGetSensexData";
            SensexOutputInfo sensexOutputInfo = null;
            #endregion

            try
            {
                sensexOutputInfo = new SensexOutputInfo();
                dataLib = new DataLib(ConfigurationManager.AppSettings["DBSourceKey"], ConfigurationManager.AppSettings["ConfigFilePath"]);
                // This overload sends no parameter array, unlike every other call in the class.
                ds = dataLib.ExecuteDataset(CommandType.StoredProcedure, spName);

                // With no DataSet or no tables, the response still reports Success with every
                // figure at its default. A table with no rows makes Rows[0] throw, and the call
                // reports Failed.
                if (ds != null && ds.Tables.Count > 0)
                {
                    // Ason is copied as text via Convert.ToString, so its format follows however
                    // the column value converts to a string.
                    sensexOutputInfo.Ason = Convert.ToString(ds.Tables[0].Rows[0]["StocDateTime"]);
                    sensexOutputInfo.Sensex = Convert.ToDouble(ds.Tables[0].Rows[0]["BSESens"]);
                    sensexOutputInfo.SensexChange = Convert.ToDouble(ds.Tables[0].Rows[0]["SensChan"]);
                    sensexOutputInfo.Nifty = Convert.ToDouble(ds.Tables[0].Rows[0]["NSENift"]);
                    sensexOutputInfo.NiftyChange = Convert.ToDouble(ds.Tables[0].Rows[0]["NiftChan"]);
                    sensexOutputInfo.Gold = Convert.ToDouble(ds.Tables[0].Rows[0]["Gold"]);
                    sensexOutputInfo.GoldChange = Convert.ToDouble(ds.Tables[0].Rows[0]["GoldChan"]);
                    sensexOutputInfo.Silver = Convert.ToDouble(ds.Tables[0].Rows[0]["Silver"]);
                    sensexOutputInfo.SilverChange = Convert.ToDouble(ds.Tables[0].Rows[0]["SilvChan"]);
                }
                sensexOutputInfo.Status = "Success";
                return sensexOutputInfo;
            }
            catch (Exception ex)
            {
                sensexOutputInfo.Status = "Failed";
                sensexOutputInfo.ErrorCode = "111";
                sensexOutputInfo.ErrorDescription = ex.Message;
                return sensexOutputInfo;
            }
            #region Final
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
            #endregion
        }
            
        /// <summary>
        /// Paged builder for spMFFundISINPaging, writing table UMFundISINMast, a name that
        /// SetTableNames does not use. It is reached from GetDownloadInfo for
        /// DownloadType.FundISIN.
        /// </summary>
        private DownloadRespInfo GetFundISINDownloadInfo(DownloadReqInfo downloadReqInfo)
        {
            #region  Declarations
            DataLib dataLib = null;
            DataSet ds = null;
            string spName = "spMFFundISINPaging";
            IDbDataParameter[] parameter = null;
            string fileName = "";
            DownloadRespInfo downloadRespInfo = null;
            #endregion

            try
            {
                downloadRespInfo = new DownloadRespInfo();

                dataLib = new DataLib(ConfigurationManager.AppSettings["DBSourceKey"], ConfigurationManager.AppSettings["ConfigFilePath"]);
                parameter = new IDbDataParameter[2];
                parameter[0] = new SqlParameter("@RowFrom", SqlDbType.Int);
                parameter[0].Value = downloadReqInfo.From;

                parameter[1] = new SqlParameter("@RowTo", SqlDbType.Int);
                parameter[1].Value = downloadReqInfo.To;


                ds = dataLib.ExecuteDataset(CommandType.StoredProcedure, spName, parameter);
                fileName = "FundInformation" + AppendUniqueString() + ".xml";
                // A client needs its own mapping for this element, since the full download never
                // produces it.
                ds.Tables[0].TableName = "UMFundISINMast";
                if (ds.Tables[0].Rows.Count > 0)
                {
                    downloadRespInfo.TotalCount = Convert.ToInt32(ds.Tables[0].Rows[0]["TotalRows"]);
                }
                ds.Tables[0].Columns.Remove("TotalRows");
                ds.Tables[0].Columns.Remove("RowNumber");
                ds.WriteXml(ConfigurationManager.AppSettings["TempFiles"] + fileName, XmlWriteMode.WriteSchema);
                downloadRespInfo.FileName = GenerateZipFile(fileName);
                downloadRespInfo.Status = "Success";
                return downloadRespInfo;
            }
            catch (Exception ex)
            {
                // Reports code 111 with the exception text, on the same object created at the
                // start of the try.
                downloadRespInfo.Status = "Failed";
                downloadRespInfo.ErrorCode = "111";
                downloadRespInfo.ErrorDescription = ex.Message;
                return downloadRespInfo;
            }
            #region Final
            finally
            {
                if (dataLib != null)
                {
                    dataLib.Close();
                    dataLib = null;
                }
            }
            #endregion
        }
        #endregion Public Methods
    }
}
