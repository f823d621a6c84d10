-- Schema of the service's two MariaDB databases: WMDownload (the connection's default, fund data)
-- and MIWebServices (insurance data), and the login that src/DBConnections.config uses.
-- It can be loaded again over an existing copy: tables and rows stay, procedures are replaced.
CREATE DATABASE IF NOT EXISTS WMDownload;
CREATE DATABASE IF NOT EXISTS MIWebServices;
CREATE USER IF NOT EXISTS 'wmdownload'@'localhost' IDENTIFIED BY 'wmdownload';
GRANT ALL PRIVILEGES ON WMDownload.* TO 'wmdownload'@'localhost';
GRANT ALL PRIVILEGES ON MIWebServices.* TO 'wmdownload'@'localhost';

USE WMDownload;

CREATE TABLE IF NOT EXISTS SensexData (StocDateTime DATETIME PRIMARY KEY, BSESens DECIMAL(12,2), SensChan DECIMAL(12,2), NSENift DECIMAL(12,2), NiftChan DECIMAL(12,2), Gold DECIMAL(12,2), GoldChan DECIMAL(12,2), Silver DECIMAL(12,2), SilvChan DECIMAL(12,2));

CREATE OR REPLACE PROCEDURE spGetSensexData()
  SELECT StocDateTime, BSESens, SensChan, NSENift, NiftChan, Gold, GoldChan, Silver, SilvChan
  FROM SensexData ORDER BY StocDateTime DESC LIMIT 1;

-- Fund tables: the 30 of SetTableNames, then the four that only the paged downloads reach.
CREATE TABLE IF NOT EXISTS UMAMCMast (AMCCode INT PRIMARY KEY, AMCName VARCHAR(100));
CREATE TABLE IF NOT EXISTS UMFundMast (FundCode INT PRIMARY KEY, AMCCode INT, FundName VARCHAR(100));
CREATE TABLE IF NOT EXISTS UMFundDeta (FundCode INT PRIMARY KEY, LaunDate DATE, FundMana VARCHAR(100));
CREATE TABLE IF NOT EXISTS UMFundRetu (FundCode INT PRIMARY KEY, RetuDate DATE, Retu1Year DECIMAL(10,4));
CREATE TABLE IF NOT EXISTS UMBencMast (BencCode INT PRIMARY KEY, BencName VARCHAR(100));
CREATE TABLE IF NOT EXISTS UMBencRetu (BencCode INT PRIMARY KEY, RetuDate DATE, Retu1Year DECIMAL(10,4));
CREATE TABLE IF NOT EXISTS UMBonUMast (BonuCode INT PRIMARY KEY, FundCode INT, BonuDate DATE, BonuRati VARCHAR(20));
CREATE TABLE IF NOT EXISTS UMCompMast (CompCode INT PRIMARY KEY, CompName VARCHAR(100));
CREATE TABLE IF NOT EXISTS UMDiviMast (DiviCode INT PRIMARY KEY, FundCode INT, DiviDate DATE, DiviAmou DECIMAL(18,4));
CREATE TABLE IF NOT EXISTS UMDuplFund (FundCode INT PRIMARY KEY, DuplFundCode INT);
CREATE TABLE IF NOT EXISTS UMFundAsseAllo (AlloCode INT PRIMARY KEY, FundCode INT, AsseClas VARCHAR(50), AlloPerc DECIMAL(10,4));
CREATE TABLE IF NOT EXISTS UMFundCateMast (CateCode INT PRIMARY KEY, CateName VARCHAR(100));
CREATE TABLE IF NOT EXISTS UMFundClasMast (ClasCode INT PRIMARY KEY, ClasName VARCHAR(100));
CREATE TABLE IF NOT EXISTS UMFundSubCateMast (SubCateCode INT PRIMARY KEY, CateCode INT, SubCateName VARCHAR(100));
CREATE TABLE IF NOT EXISTS UMHoliMast (HoliCode INT PRIMARY KEY, HoliDate DATE, HoliName VARCHAR(100));
CREATE TABLE IF NOT EXISTS UMInduMast (InduCode INT PRIMARY KEY, InduName VARCHAR(100));
CREATE TABLE IF NOT EXISTS UMInduSectMast (SectCode INT PRIMARY KEY, InduCode INT, SectName VARCHAR(100));
CREATE TABLE IF NOT EXISTS UMInveTypeMast (InveTypeCode INT PRIMARY KEY, InveTypeName VARCHAR(100));
CREATE TABLE IF NOT EXISTS UMNAV (FundCode INT, NAVDate DATE, NAV DECIMAL(18,4), PRIMARY KEY (FundCode, NAVDate));
CREATE TABLE IF NOT EXISTS UMRegiMast (RegiCode INT PRIMARY KEY, RegiName VARCHAR(100));
CREATE TABLE IF NOT EXISTS UMNJFundMast (NJFundCode INT PRIMARY KEY, NJFundName VARCHAR(100));
CREATE TABLE IF NOT EXISTS UMNJFundMapMast (NJFundCode INT PRIMARY KEY, FundCode INT);
CREATE TABLE IF NOT EXISTS UMSIPRetu (FundCode INT PRIMARY KEY, RetuDate DATE, SIPRetu1Year DECIMAL(10,4));
CREATE TABLE IF NOT EXISTS UMEventList (EvenCode INT PRIMARY KEY, EvenName VARCHAR(100));
CREATE TABLE IF NOT EXISTS UMEvents (EvenID INT PRIMARY KEY, EvenCode INT, FundCode INT, EvenDate DATE);
CREATE TABLE IF NOT EXISTS UMFundVariantRTA (FundCode INT PRIMARY KEY, RTACode VARCHAR(20));
CREATE TABLE IF NOT EXISTS UMFundGrouMast (GrouCode INT PRIMARY KEY, GrouName VARCHAR(100));
CREATE TABLE IF NOT EXISTS UMComposition (CompID INT PRIMARY KEY, FundCode INT, CompCode INT, HoldPerc DECIMAL(10,4));
CREATE TABLE IF NOT EXISTS UMFundLoad (LoadCode INT PRIMARY KEY, FundCode INT, LoadPerc DECIMAL(10,4));
CREATE TABLE IF NOT EXISTS UMFundLoadText (LoadCode INT PRIMARY KEY, LoadText VARCHAR(500));
CREATE TABLE IF NOT EXISTS BSEFundMast (BSECode INT PRIMARY KEY, FundCode INT, BSESchemeName VARCHAR(100));
CREATE TABLE IF NOT EXISTS BSESIPFundMast (BSESIPCode INT PRIMARY KEY, FundCode INT, SIPFreq VARCHAR(20), SIPMinAmou DECIMAL(18,2));
CREATE TABLE IF NOT EXISTS BSESTPFundMast (BSESTPCode INT PRIMARY KEY, FundCode INT, STPFreq VARCHAR(20), STPMinAmou DECIMAL(18,2));
CREATE TABLE IF NOT EXISTS UMFundISINMast (FundCode INT PRIMARY KEY, ISIN VARCHAR(12));

DELIMITER //
CREATE OR REPLACE PROCEDURE spMFData(fromDate DATETIME, toDate DATETIME)
BEGIN
  SELECT * FROM UMAMCMast; SELECT * FROM UMFundMast; SELECT * FROM UMFundDeta; SELECT * FROM UMFundRetu;
  SELECT * FROM UMBencMast; SELECT * FROM UMBencRetu; SELECT * FROM UMBonUMast; SELECT * FROM UMCompMast;
  SELECT * FROM UMDiviMast; SELECT * FROM UMDuplFund; SELECT * FROM UMFundAsseAllo; SELECT * FROM UMFundCateMast;
  SELECT * FROM UMFundClasMast; SELECT * FROM UMFundSubCateMast; SELECT * FROM UMHoliMast; SELECT * FROM UMInduMast;
  SELECT * FROM UMInduSectMast; SELECT * FROM UMInveTypeMast;
  SELECT * FROM UMNAV WHERE NAVDate BETWEEN fromDate AND toDate;
  SELECT * FROM UMRegiMast; SELECT * FROM UMNJFundMast; SELECT * FROM UMNJFundMapMast; SELECT * FROM UMSIPRetu;
  SELECT * FROM UMEventList; SELECT * FROM UMEvents; SELECT * FROM UMFundVariantRTA; SELECT * FROM UMFundGrouMast;
  SELECT * FROM UMComposition; SELECT * FROM UMFundLoad; SELECT * FROM UMFundLoadText;
END //
DELIMITER ;

-- The paging that every *DataPaging procedure shares: the rows of TableName whose KeyName is above
-- ID (all of them when ID is NULL), numbered from 1 in key order, those from RowFrom to RowTo, each
-- with RowNumber and TotalRows, the count of all the numbered rows. The names come from the
-- procedures below; the values go in as parameters.
DELIMITER //
CREATE OR REPLACE PROCEDURE spPageRows(TableName VARCHAR(128), KeyName VARCHAR(64), RowFrom INT, RowTo INT, ID INT)
BEGIN
  SET @pageSql = CONCAT('SELECT * FROM (SELECT t.*, ROW_NUMBER() OVER (ORDER BY t.', KeyName,
    ') AS RowNumber, COUNT(*) OVER () AS TotalRows FROM ', TableName, ' t WHERE ? IS NULL OR t.', KeyName,
    ' > ?) p WHERE RowNumber BETWEEN ? AND ? ORDER BY RowNumber');
  PREPARE pageStmt FROM @pageSql;
  EXECUTE pageStmt USING ID, ID, RowFrom, RowTo;
  DEALLOCATE PREPARE pageStmt;
END //
DELIMITER ;

CREATE OR REPLACE PROCEDURE spMFAMCMastDataPaging(RowFrom INT, RowTo INT) CALL spPageRows('UMAMCMast', 'AMCCode', RowFrom, RowTo, NULL);
CREATE OR REPLACE PROCEDURE spMFFundMastDataPaging(RowFrom INT, RowTo INT) CALL spPageRows('UMFundMast', 'FundCode', RowFrom, RowTo, NULL);
CREATE OR REPLACE PROCEDURE spMFFundDetaDataPaging(RowFrom INT, RowTo INT) CALL spPageRows('UMFundDeta', 'FundCode', RowFrom, RowTo, NULL);
CREATE OR REPLACE PROCEDURE spMFFundRetuDataPaging(RowFrom INT, RowTo INT) CALL spPageRows('UMFundRetu', 'FundCode', RowFrom, RowTo, NULL);
CREATE OR REPLACE PROCEDURE spMFSIPRetuDataPaging(RowFrom INT, RowTo INT) CALL spPageRows('UMSIPRetu', 'FundCode', RowFrom, RowTo, NULL);
CREATE OR REPLACE PROCEDURE spMFBSEFundMastDataPaging(RowFrom INT, RowTo INT) CALL spPageRows('BSEFundMast', 'BSECode', RowFrom, RowTo, NULL);
CREATE OR REPLACE PROCEDURE spMFFundAsseAlloDataPaging(RowFrom INT, RowTo INT) CALL spPageRows('UMFundAsseAllo', 'AlloCode', RowFrom, RowTo, NULL);
CREATE OR REPLACE PROCEDURE spMFBSESIPFundMastDataPaging(RowFrom INT, RowTo INT) CALL spPageRows('BSESIPFundMast', 'BSESIPCode', RowFrom, RowTo, NULL);
CREATE OR REPLACE PROCEDURE spMFBSESTPFundMastDataPaging(RowFrom INT, RowTo INT) CALL spPageRows('BSESTPFundMast', 'BSESTPCode', RowFrom, RowTo, NULL);
CREATE OR REPLACE PROCEDURE spMFFundISINPaging(RowFrom INT, RowTo INT) CALL spPageRows('UMFundISINMast', 'FundCode', RowFrom, RowTo, NULL);

CREATE OR REPLACE PROCEDURE spMFFundNavDataPaging(RowFrom INT, RowTo INT, `From` DATETIME, `To` DATETIME)
  SELECT * FROM (SELECT FundCode, NAVDate, NAV, CONCAT_WS('|', FundCode, NAVDate, NAV) AS NavDetails,
      ROW_NUMBER() OVER (ORDER BY FundCode, NAVDate) AS RowNumber, COUNT(*) OVER () AS TotalRows
    FROM UMNAV WHERE NAVDate BETWEEN `From` AND `To`) p
  WHERE RowNumber BETWEEN RowFrom AND RowTo ORDER BY RowNumber;

USE MIWebServices;

-- MI tables, in the order of SetTableNamesMI.
CREATE TABLE IF NOT EXISTS UXInsuMast (ID INT PRIMARY KEY, InsuName VARCHAR(100));
CREATE TABLE IF NOT EXISTS UXProdMast (ID INT PRIMARY KEY, InsuID INT, ProdName VARCHAR(100));
CREATE TABLE IF NOT EXISTS UXRideMast (ID INT PRIMARY KEY, InsuID INT, RideName VARCHAR(100));
CREATE TABLE IF NOT EXISTS UXFundMast (ID INT PRIMARY KEY, InsuID INT, FundName VARCHAR(100));
CREATE TABLE IF NOT EXISTS UXFundRetu (ID INT PRIMARY KEY, FundID INT, RetuDate DATE, Retu1Year DECIMAL(10,4));
CREATE TABLE IF NOT EXISTS UXFundBencMast (ID INT PRIMARY KEY, BencName VARCHAR(100));
CREATE TABLE IF NOT EXISTS UXFundBencMapp (ID INT PRIMARY KEY, FundID INT, BencID INT);
CREATE TABLE IF NOT EXISTS UXFundBencRetu (ID INT PRIMARY KEY, BencID INT, RetuDate DATE, Retu1Year DECIMAL(10,4));
CREATE TABLE IF NOT EXISTS UXFundBencNAVHist (ID INT PRIMARY KEY, BencID INT, NAVDate DATE, NAV DECIMAL(18,4));
CREATE TABLE IF NOT EXISTS UXProdFundMapp (ID INT PRIMARY KEY, ProdID INT, FundID INT);
CREATE TABLE IF NOT EXISTS UXFundManaChar (ID INT PRIMARY KEY, FundID INT, ChargPerc DECIMAL(10,4));
CREATE TABLE IF NOT EXISTS UXNAVHist (ID INT PRIMARY KEY, FundID INT, NAVDate DATE, NAV DECIMAL(18,4));
CREATE TABLE IF NOT EXISTS UXProdCashFlowMast (ID INT PRIMARY KEY, ProdID INT, PoliYear INT, CashFlow DECIMAL(18,2));
CREATE TABLE IF NOT EXISTS UXProdFeat (ID INT PRIMARY KEY, ProdID INT, Feature VARCHAR(500));
CREATE TABLE IF NOT EXISTS UXProdFeatHealth (ID INT PRIMARY KEY, ProdID INT, Feature VARCHAR(500));
CREATE TABLE IF NOT EXISTS UXProdFeatULIP (ID INT PRIMARY KEY, ProdID INT, Feature VARCHAR(500));
CREATE TABLE IF NOT EXISTS UXULIPCalcRules (ID INT PRIMARY KEY, ProdID INT, RuleText VARCHAR(500));
CREATE TABLE IF NOT EXISTS UXProdRideMapp (ID INT PRIMARY KEY, ProdID INT, RideID INT);
CREATE TABLE IF NOT EXISTS UXProdGrouNameMapp (ID INT PRIMARY KEY, ProdID INT, GrouName VARCHAR(100));
CREATE TABLE IF NOT EXISTS UXProdMapp (ID INT PRIMARY KEY, ProdID INT, MappProdID INT);
CREATE TABLE IF NOT EXISTS UXProdPremLimi (ID INT PRIMARY KEY, ProdID INT, MinPrem DECIMAL(18,2), MaxPrem DECIMAL(18,2));
CREATE TABLE IF NOT EXISTS UXProdBrocMast (ID INT PRIMARY KEY, ProdID INT, BrocName VARCHAR(200));
CREATE TABLE IF NOT EXISTS UXProdAddiInfo (ID INT PRIMARY KEY, ProdID INT, AddiInfo VARCHAR(500));
CREATE TABLE IF NOT EXISTS UXULIPProd (ID INT PRIMARY KEY, ProdID INT, ULIPName VARCHAR(100));
CREATE TABLE IF NOT EXISTS UXMortChar (ID INT PRIMARY KEY, ProdID INT, Age INT, ChargRate DECIMAL(10,4));
CREATE TABLE IF NOT EXISTS UXPoliAdmiChar (ID INT PRIMARY KEY, ProdID INT, PoliYear INT, Charg DECIMAL(18,2));
CREATE TABLE IF NOT EXISTS UXULIPMiscCharges (ID INT PRIMARY KEY, ProdID INT, ChargName VARCHAR(100), Charg DECIMAL(18,2));
CREATE TABLE IF NOT EXISTS UXPremAllocChar (ID INT PRIMARY KEY, ProdID INT, PoliYear INT, ChargPerc DECIMAL(10,4));

DELIMITER //
CREATE OR REPLACE PROCEDURE spMIData(fromDate DATETIME, toDate DATETIME)
BEGIN
  SELECT * FROM UXInsuMast; SELECT * FROM UXProdMast; SELECT * FROM UXRideMast; SELECT * FROM UXFundMast;
  SELECT * FROM UXFundRetu; SELECT * FROM UXFundBencMast; SELECT * FROM UXFundBencMapp; SELECT * FROM UXFundBencRetu;
  SELECT * FROM UXFundBencNAVHist WHERE NAVDate BETWEEN fromDate AND toDate;
  SELECT * FROM UXProdFundMapp; SELECT * FROM UXFundManaChar;
  SELECT * FROM UXNAVHist WHERE NAVDate BETWEEN fromDate AND toDate;
  SELECT * FROM UXProdCashFlowMast; SELECT * FROM UXProdFeat; SELECT * FROM UXProdFeatHealth; SELECT * FROM UXProdFeatULIP;
  SELECT * FROM UXULIPCalcRules; SELECT * FROM UXProdRideMapp; SELECT * FROM UXProdGrouNameMapp; SELECT * FROM UXProdMapp;
  SELECT * FROM UXProdPremLimi; SELECT * FROM UXProdBrocMast; SELECT * FROM UXProdAddiInfo; SELECT * FROM UXULIPProd;
  SELECT * FROM UXMortChar; SELECT * FROM UXPoliAdmiChar; SELECT * FROM UXULIPMiscCharges; SELECT * FROM UXPremAllocChar;
END //
DELIMITER ;

CREATE OR REPLACE PROCEDURE spMIInsuMastDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXInsuMast', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIProdMastDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXProdMast', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIRideMastDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXRideMast', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIFundMastDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXFundMast', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIFundRetuDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXFundRetu', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIFundBencDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXFundBencMast', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIFundBencMappDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXFundBencMapp', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIFundBencRetuDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXFundBencRetu', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIFundBencNAVHistDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXFundBencNAVHist', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIProdFundMappDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXProdFundMapp', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIFundManaCharDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXFundManaChar', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIProdCashFlowMastPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXProdCashFlowMast', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIProdFeatDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXProdFeat', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIProdFeatHealthDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXProdFeatHealth', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIProdFeatULIPDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXProdFeatULIP', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIULIPCalcRulesDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXULIPCalcRules', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIProdRideMappDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXProdRideMapp', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIProdGrouNameMappDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXProdGrouNameMapp', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIProdMappDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXProdMapp', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIProdPremLimiDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXProdPremLimi', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIProdBrocMastDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXProdBrocMast', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIProdAddiInfoDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXProdAddiInfo', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIULIPProdDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXULIPProd', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIMortCharDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXMortChar', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIPoliAdmiCharDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXPoliAdmiChar', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIULIPMiscChargesDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXULIPMiscCharges', 'ID', RowFrom, RowTo, ID);
CREATE OR REPLACE PROCEDURE spMIPremAllocCharDataPaging(RowFrom INT, RowTo INT, ID INT) CALL WMDownload.spPageRows('MIWebServices.UXPremAllocChar', 'ID', RowFrom, RowTo, ID);

-- Serves GetMINav and the MINAVHist sync; the sync passes no dates, so From and To are NULL and no
-- date limit applies. h.ID is the column, ID the parameter (MaxID).
CREATE OR REPLACE PROCEDURE spMINAVHistDataPaging(RowFrom INT, RowTo INT, `From` DATETIME, `To` DATETIME, ID INT)
  SELECT * FROM (SELECT h.*, CONCAT_WS('|', h.ID, h.FundID, h.NAVDate, h.NAV) AS NavDetails,
      ROW_NUMBER() OVER (ORDER BY h.ID) AS RowNumber, COUNT(*) OVER () AS TotalRows
    FROM UXNAVHist h
    WHERE h.ID > ID AND (`From` IS NULL OR h.NAVDate >= `From`) AND (`To` IS NULL OR h.NAVDate <= `To`)) p
  WHERE RowNumber BETWEEN RowFrom AND RowTo ORDER BY RowNumber;
