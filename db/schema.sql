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
