-- Database schema of the console, MySQL dialect (run on MariaDB). Key columns, uniqueidentifier
-- in the code's T-SQL, are CHAR(36); MySql.Data reads them as Guid.

-- The code calls MySQL 8's UUID_TO_BIN / BIN_TO_UUID, which MariaDB lacks. Keys are stored as
-- text here, so both pass the text key through.
DROP FUNCTION IF EXISTS UUID_TO_BIN;
CREATE FUNCTION UUID_TO_BIN(uuid VARCHAR(36)) RETURNS VARCHAR(36) DETERMINISTIC RETURN uuid;
DROP FUNCTION IF EXISTS BIN_TO_UUID;
CREATE FUNCTION BIN_TO_UUID(uuid VARCHAR(36)) RETURNS VARCHAR(36) DETERMINISTIC RETURN uuid;

-- SQL Server's catalogue views, as the code queries them for a table's columns: a table's id
-- is its name, and every table is a user table (xtype 'U').
CREATE VIEW sysobjects AS
  SELECT table_name AS id, table_name AS name, 'U' AS xtype
  FROM information_schema.tables WHERE table_schema = DATABASE();
CREATE VIEW syscolumns AS
  SELECT table_name AS id, column_name AS name
  FROM information_schema.columns WHERE table_schema = DATABASE();

-- Computers reported by the agents.
CREATE TABLE belbetra (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  computer_name VARCHAR(255),
  os VARCHAR(255),
  os_servicepack VARCHAR(255),
  cpu_processor VARCHAR(255),
  isdelete INT,
  recorddisable VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

-- Software installed on the computers.
CREATE TABLE software (
  serial VARCHAR(50) NOT NULL,
  computer_guid VARCHAR(50),
  software VARCHAR(255),
  version VARCHAR(255),
  is_antivirus VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE ssid (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  ssid VARCHAR(255),
  mac VARCHAR(255),
  `desc` VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE policy_ssid (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  policy_key CHAR(36),
  ssid_key CHAR(36)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE gateway (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  mac VARCHAR(255),
  `desc` TEXT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE policy_gateway (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  policy_key CHAR(36),
  gateway_key CHAR(36)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE vpn (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  adapter VARCHAR(255),
  `desc` TEXT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE policy_vpn (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  policy_key CHAR(36),
  vpn_key CHAR(36)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE firewall_rules (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  name VARCHAR(255),
  `grouping` VARCHAR(255),
  protocol VARCHAR(50),
  local_ports VARCHAR(255),
  remote_ports VARCHAR(255),
  local_addresses VARCHAR(255),
  remote_addresses VARCHAR(255),
  direction VARCHAR(10),
  action VARCHAR(10),
  profile_domain VARCHAR(1),
  profile_private VARCHAR(1),
  profile_public VARCHAR(1),
  interface_types VARCHAR(50),
  is_template VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

-- Weights of CPU models: from_belbetra marks the models read from the computers.
CREATE TABLE cpu_performance (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  cpu_processor VARCHAR(255),
  weighted DECIMAL(5,3),
  status INT,
  from_belbetra TINYINT(1)
) DEFAULT CHARSET = utf8mb4;

-- Wanted versions: type '0' an OS and its service pack, type '1' an antivirus.
CREATE TABLE software_version_control (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  type VARCHAR(10),
  item VARCHAR(255),
  version VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

-- Log of the console's actions.
CREATE TABLE manage_change (
  manage_change_key VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(50),
  login_id VARCHAR(255),
  change_type VARCHAR(255),
  inventory_change_date VARCHAR(8),
  manage_change_time VARCHAR(6),
  operate VARCHAR(255),
  org_key VARCHAR(50),
  user_desc TEXT,
  source_ip VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;
