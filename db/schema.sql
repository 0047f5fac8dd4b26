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

CREATE TABLE ssid (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  ssid VARCHAR(255),
  mac VARCHAR(255),
  `desc` VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE policy_ssid (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  policy_key CHAR(36),
  ssid VARCHAR(255),
  mac VARCHAR(255),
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
  mac VARCHAR(255),
  `desc` TEXT,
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

-- Log of the console's actions, and the history it is moved to.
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

CREATE TABLE manage_change_log_history (
  manage_change_log_history_key VARCHAR(50) NOT NULL PRIMARY KEY,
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

-- Branch IDs under control.
CREATE TABLE branch_controled (
  `serial` VARCHAR(50) NOT NULL DEFAULT (UUID()) PRIMARY KEY,
  branchid VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

-- Scheduled events: their settings, audit criteria, computers and queue.
CREATE TABLE event_setting (
  event_setting_key VARCHAR(50) NOT NULL PRIMARY KEY,
  event_name VARCHAR(255),
  enable VARCHAR(1),
  event_type INT,
  enent_cmmand_execut TEXT,
  file_trans_backup_file TEXT,
  file_trans_backup_toclient VARCHAR(255),
  file_trans_backup_type INT,
  file_trans_backup_topath TEXT,
  file_trans_backup_scan_type INT,
  event_frequency_type INT,
  command_type INT,
  command_id VARCHAR(255),
  command_pwd VARCHAR(255),
  command_domain VARCHAR(255),
  monday VARCHAR(1),
  tuesday VARCHAR(1),
  wednesday VARCHAR(1),
  thursday VARCHAR(1),
  friday VARCHAR(1),
  saturday VARCHAR(1),
  sunday VARCHAR(1),
  time1 VARCHAR(10),
  time2 VARCHAR(10),
  time3 VARCHAR(10),
  time4 VARCHAR(10),
  time5 VARCHAR(10),
  time6 VARCHAR(10),
  time7 VARCHAR(10),
  time8 VARCHAR(10),
  time9 VARCHAR(10),
  time10 VARCHAR(10),
  time11 VARCHAR(10),
  time12 VARCHAR(10),
  power_on VARCHAR(1),
  shut_down VARCHAR(1),
  run_command VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE event_audit_criteria (
  event_setting_key VARCHAR(50),
  type INT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE event_computer (
  event_setting_key VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE event_queue (
  event_setting_key VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

-- Folders and URLs excepted from auditing, and devices allowed in the inventory.
CREATE TABLE exception_folder (
  exception_folder_key VARCHAR(50) NOT NULL PRIMARY KEY,
  exception_type VARCHAR(10),
  exception_item_type INT,
  folder_path TEXT,
  action_create VARCHAR(1),
  action_delete VARCHAR(1),
  action_rename VARCHAR(1),
  action_modify VARCHAR(1),
  action_read VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE exception_url (
  exception_url_key VARCHAR(50) NOT NULL PRIMARY KEY,
  url TEXT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE invdevwhite (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  name VARCHAR(255),
  invdevdesc TEXT,
  hardwareid VARCHAR(255),
  classguid VARCHAR(255),
  mfg VARCHAR(255),
  memo TEXT,
  belbetra_serial VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

-- Tables of the gateways of src/DAO: columns from each gateway's NewTable() and its SQL.

CREATE TABLE asset_check_detail (
  asset_check_detail_key VARCHAR(50) NOT NULL PRIMARY KEY,
  asset_check_main_key TEXT,
  purchase_type INT,
  item_key TEXT,
  physical_type INT,
  physical_key TEXT,
  product_type_name TEXT,
  product_name TEXT,
  asset_type_name TEXT,
  asset_number TEXT,
  organization_name TEXT,
  org_key TEXT,
  org_full_name TEXT,
  userid TEXT,
  instock_date TEXT,
  check_user TEXT,
  check_date TEXT,
  memo TEXT,
  isaudit TEXT,
  audit_user TEXT,
  audit_date TEXT,
  audit_user_key TEXT,
  product_model TEXT,
  product_serial TEXT,
  product_status TEXT,
  ip_address TEXT,
  `location` TEXT,
  user_field1 TEXT,
  user_field2 TEXT,
  user_field3 TEXT,
  user_field4 TEXT,
  user_field5 TEXT,
  user_field6 TEXT,
  user_field7 TEXT,
  user_field8 TEXT,
  user_field9 TEXT,
  user_field10 TEXT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE asset_check_main (
  asset_check_main_key VARCHAR(50) NOT NULL PRIMARY KEY,
  asset_check_name VARCHAR(255),
  asset_check_date VARCHAR(255),
  asset_total_quantity INT,
  asset_check_quantity INT,
  asset_finish_date VARCHAR(255),
  asset_checked VARCHAR(255),
  isdelete INT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE belbetra (
  computer_guid VARCHAR(50) NOT NULL PRIMARY KEY,
  ever_policy_apply VARCHAR(1),
  policy_apply_switch VARCHAR(1),
  hosttype VARCHAR(50),
  login_domain VARCHAR(255),
  lsid TEXT,
  computername TEXT,
  organization_key TEXT,
  userkey TEXT,
  userid TEXT,
  cpu_count INT,
  cpu_processor TEXT,
  cpu_speed INT,
  cpu_vendor TEXT,
  cpu_family TEXT,
  cpu_model TEXT,
  cpu_stepping TEXT,
  cpu_id TEXT,
  machine_id TEXT,
  hdd INT,
  hdd_free INT,
  os TEXT,
  os_version TEXT,
  os_servicepack TEXT,
  os_build TEXT,
  os_product_id TEXT,
  os_product_key TEXT,
  os_reg_user TEXT,
  os_reg_org TEXT,
  ip TEXT,
  nt_domain TEXT,
  lan_card TEXT,
  mac TEXT,
  defaultbrowser TEXT,
  defaultmailclient TEXT,
  proxyserver TEXT,
  memory_physical_total INT,
  memory_physical_free INT,
  memory_pagefile_total INT,
  memory_pagefile_free INT,
  memory_virtual_total INT,
  memory_virtual_free INT,
  bios_name TEXT,
  bios_copyright TEXT,
  bios_date TEXT,
  bios_extendinfo TEXT,
  winsock_desc TEXT,
  winsock_version TEXT,
  video_adapter TEXT,
  video_chipset TEXT,
  video_dac TEXT,
  video_memory TEXT,
  video_bios TEXT,
  video_resolution TEXT,
  video_driverdate TEXT,
  video_driverversion TEXT,
  engine_odbc TEXT,
  engine_bde TEXT,
  engine_dao TEXT,
  engine_ado TEXT,
  engine_aspi TEXT,
  engine_directx TEXT,
  smbios_version TEXT,
  smbios_model TEXT,
  smbios_manufacturer TEXT,
  system_board_manufacturer TEXT,
  system_board_model TEXT,
  system_board_version TEXT,
  system_board_serial TEXT,
  system_enclosure_manufacturer TEXT,
  system_enclosure_version TEXT,
  system_enclosure_serial TEXT,
  computer_description TEXT,
  have_floppy TEXT,
  have_cdrom TEXT,
  office TEXT,
  department TEXT,
  asset TEXT,
  `location` TEXT,
  etc TEXT,
  `version` TEXT,
  audit_date TEXT,
  finance_serial TEXT,
  user_field1 TEXT,
  user_field2 TEXT,
  user_field3 TEXT,
  user_field4 TEXT,
  user_field5 TEXT,
  user_field6 TEXT,
  user_field7 TEXT,
  user_field8 TEXT,
  user_field9 TEXT,
  user_field10 TEXT,
  user_field11 TEXT,
  user_field12 TEXT,
  command1 TEXT,
  command1_text TEXT,
  command2 TEXT,
  command2_text TEXT,
  command3 TEXT,
  command3_text TEXT,
  command4 TEXT,
  command4_text TEXT,
  command5 TEXT,
  command5_text TEXT,
  command6 TEXT,
  command6_text TEXT,
  command7 TEXT,
  command7_text TEXT,
  command8 TEXT,
  command8_text TEXT,
  command9 TEXT,
  command9_text TEXT,
  command10 TEXT,
  command10_text TEXT,
  recorddisable TEXT,
  recorddisable_type TEXT,
  systemuptime INT,
  isdelete INT,
  `serial` VARCHAR(50) DEFAULT (UUID()),
  memory_total INT,
  memory_free INT,
  default_execute_path TEXT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE cdrom (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  cdrom_name VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE deny_setting (
  deny_setting_key VARCHAR(50) NOT NULL PRIMARY KEY,
  deny_setting_type INT,
  deny_rule_type INT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE enviorment (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  enviorment_name VARCHAR(255),
  enviorment_value VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE ignorelist (
  computername VARCHAR(255),
  ignore_memo TEXT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE ip (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  ip_address VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE key_word (
  autono VARCHAR(50) NOT NULL PRIMARY KEY,
  key_word VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE keyboard (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  keyboard_name VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE logical_disk (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  disk_type VARCHAR(255),
  mapping_drive VARCHAR(255),
  total_space INT,
  free_space INT,
  file_system VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE media (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  media_type VARCHAR(255),
  media_device VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE memorybank (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  memory_bank TEXT,
  memory_type TEXT,
  memory_size TEXT,
  memory_speed TEXT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE modem (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  modem_name VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE monitor (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  monitor_name VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE mouse (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  mouse_name VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE network_drive (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  mapping_drive VARCHAR(255),
  network_path TEXT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE network_interface_card (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  network_interface_card_name VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE organization_group (
  org_key VARCHAR(50) NOT NULL PRIMARY KEY,
  up_org_key VARCHAR(255),
  org_name VARCHAR(255),
  org_desc TEXT,
  org_serial VARCHAR(255),
  company_name VARCHAR(255),
  department_name VARCHAR(255),
  company_address VARCHAR(255),
  company_tel VARCHAR(255),
  company_fax VARCHAR(255),
  serial_name VARCHAR(255),
  isdelete INT,
  org_pathkey TEXT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE patch_log (
  patch_log_key VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  os_type INT,
  organization VARCHAR(255),
  user_name VARCHAR(255),
  unpatch_qty INT,
  audit_date VARCHAR(255),
  audit_time VARCHAR(255),
  org_key VARCHAR(255),
  computername VARCHAR(255),
  belbetra_serial VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE patch_log_detail (
  patch_log_detail_key VARCHAR(50) NOT NULL PRIMARY KEY,
  patch_log_key VARCHAR(255),
  patch_name VARCHAR(255),
  patch_title TEXT,
  patch_information TEXT,
  patch_download_address VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE print_log (
  print_log_key VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  computer_name VARCHAR(255),
  printer_name VARCHAR(255),
  `owner` VARCHAR(255),
  doc_title TEXT,
  total_pages INT,
  print_time VARCHAR(255),
  org_key VARCHAR(255),
  organization_name VARCHAR(255),
  belbetra_serial VARCHAR(255),
  userid VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE print_log_history (
  print_log_history_key VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  computer_name VARCHAR(255),
  printer_name VARCHAR(255),
  `owner` VARCHAR(255),
  doc_title TEXT,
  total_pages INT,
  print_time VARCHAR(255),
  org_key VARCHAR(255),
  organization_name VARCHAR(255),
  belbetra_serial VARCHAR(255),
  userid VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE product_type (
  product_type_key VARCHAR(50) NOT NULL PRIMARY KEY,
  product_type_name VARCHAR(255),
  `description` TEXT,
  isdelete INT,
  private_impact_assessment VARCHAR(255),
  risk_assessment VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE protocols (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  protocols_type VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE regional_settings (
  computer_guid VARCHAR(255),
  abbreviate_country_code VARCHAR(255),
  abbreviate_language_code VARCHAR(255),
  currency_decimal_digits VARCHAR(255),
  full_localize_language_name VARCHAR(255),
  intl_monetary_symbol VARCHAR(255),
  local_monetary_symbol VARCHAR(255),
  negative_currency_mode VARCHAR(255),
  currency_decimal_separator VARCHAR(255),
  currency_thousand_separator VARCHAR(255),
  decimal_separator VARCHAR(255),
  list_separator VARCHAR(255),
  date_separator VARCHAR(255),
  short_date_format VARCHAR(255),
  time_format VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE reports (
  reports_key VARCHAR(50) NOT NULL PRIMARY KEY,
  reports_file VARCHAR(255),
  reports_category VARCHAR(255),
  reports_description TEXT,
  is_hot VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE scsi (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  scsi_name VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE services (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  services_type VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE software (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  software VARCHAR(255),
  `version` VARCHAR(255),
  publisher VARCHAR(255),
  productid VARCHAR(255),
  helplink VARCHAR(255),
  helptelephone VARCHAR(255),
  installdate VARCHAR(255),
  installlocation VARCHAR(255),
  regcompany VARCHAR(255),
  regowner VARCHAR(255),
  uninstall TEXT,
  software_type VARCHAR(255),
  belbetra_serial VARCHAR(255),
  productkey VARCHAR(255),
  memo TEXT,
  is_antivirus VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE software_change (
  software_change_key VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  userid VARCHAR(255),
  computer_name VARCHAR(255),
  loginid VARCHAR(255),
  organization_name VARCHAR(255),
  change_type VARCHAR(255),
  software_name VARCHAR(255),
  change_date VARCHAR(255),
  change_time VARCHAR(255),
  org_key VARCHAR(255),
  belbetra_serial VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE startup (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  startup_type VARCHAR(255),
  startup_name VARCHAR(255),
  startup_command TEXT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE system_change (
  system_change_key VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  userid VARCHAR(255),
  computer_name VARCHAR(255),
  loginid VARCHAR(255),
  organization_name VARCHAR(255),
  change_type VARCHAR(255),
  old_resource TEXT,
  new_resource TEXT,
  audit_date VARCHAR(255),
  audit_time VARCHAR(255),
  is_sent VARCHAR(255),
  org_key VARCHAR(255),
  belbetra_serial VARCHAR(255),
  custodian VARCHAR(255),
  custodian_org VARCHAR(255),
  devicename VARCHAR(255),
  usbid VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE tcpips (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  nic VARCHAR(255),
  ip VARCHAR(255),
  mac VARCHAR(255),
  submask VARCHAR(255),
  gateway VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE usb (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  usb_name VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE users (
  users_key VARCHAR(50) NOT NULL PRIMARY KEY,
  first_name TEXT,
  last_name TEXT,
  disaplay_name TEXT,
  employee_id TEXT,
  `title` TEXT,
  domain_login_id TEXT,
  system_login_id TEXT,
  `status` TEXT,
  vip_checked TEXT,
  manager_checked TEXT,
  `description` TEXT,
  login_password TEXT,
  org_key TEXT,
  company_name TEXT,
  department_name TEXT,
  company_address TEXT,
  fax TEXT,
  email TEXT,
  telephone TEXT,
  mobile_phone TEXT,
  msn_account TEXT,
  icq_account TEXT,
  manager TEXT,
  technician_checked TEXT,
  agent_org_key TEXT,
  agent_user_key TEXT,
  ldap TEXT,
  user_field1 TEXT,
  user_field2 TEXT,
  user_field3 TEXT,
  user_field4 TEXT,
  user_field5 TEXT,
  unsend_monday_checked TEXT,
  monday_start_time TEXT,
  monday_end_time TEXT,
  unsend_tuesday_checked TEXT,
  tuesday_start_time TEXT,
  tuesday_end_time TEXT,
  unsend_wednesday_checked TEXT,
  wednesday_start_time TEXT,
  wednesday_end_time TEXT,
  unsend_thursday_checked TEXT,
  thursday_start_time TEXT,
  thursday_end_time TEXT,
  unsend_friday_checked TEXT,
  friday_start_time TEXT,
  friday_end_time TEXT,
  unsend_saturday_checked TEXT,
  saturday_start_time TEXT,
  saturday_end_time TEXT,
  unsend_sunday_checked TEXT,
  sunday_start_time TEXT,
  sunday_end_time TEXT,
  isdelete INT,
  line_token TEXT,
  domain_name TEXT,
  belbetra_technician_checked TEXT,
  manager_key TEXT,
  modify_date TEXT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE mac (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  mac_address VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE printer (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(255),
  printer_name VARCHAR(255),
  printer_port VARCHAR(255),
  default_printer VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

-- Rights: security groups, their members, the organizations they may see and the console
-- programs (functions) they may use.
CREATE TABLE security_groups (
  security_group_key VARCHAR(50) NOT NULL PRIMARY KEY,
  security_group_name VARCHAR(255),
  security_description TEXT,
  group_enable VARCHAR(1),
  new_org_assigned VARCHAR(1),
  isdelete INT DEFAULT 0
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE security_program (
  security_program_key VARCHAR(50) NOT NULL PRIMARY KEY,
  program_name VARCHAR(255),
  group_name VARCHAR(255),
  sequenc INT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE security_controls (
  security_group_key VARCHAR(50),
  security_program_key VARCHAR(50),
  security_add VARCHAR(1),
  security_del VARCHAR(1),
  security_edit VARCHAR(1),
  security_view VARCHAR(1),
  security_execute VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE security_group_member (
  security_group_key VARCHAR(50),
  users_key VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE security_group_organization (
  security_group_key VARCHAR(50),
  organization_key VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

-- Organizations with their full path name, and users with the full name of their organization.
CREATE VIEW vorg AS
  SELECT org_key, up_org_key, org_name, serial_name, org_pathkey, IFNULL(isdelete, 0) AS isdelete,
         CASE WHEN IFNULL(up_org_key, '') = '' THEN org_name ELSE CONCAT(serial_name, '\\', org_name) END AS fullname
  FROM organization_group;

CREATE VIEW vusers_data AS
  SELECT u.users_key, u.disaplay_name, u.employee_id, u.org_key, u.isdelete, o.fullname
  FROM users u LEFT OUTER JOIN vorg o ON o.org_key = u.org_key;

-- Asset management: products, assets, their assignment to organizations and users, and the
-- assignment status (loan, return, repair) with its history.
CREATE TABLE product (
  product_key VARCHAR(50) NOT NULL PRIMARY KEY,
  product_name VARCHAR(255),
  product_type_key VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

CREATE VIEW stocks AS SELECT product_key, product_name, product_type_key FROM product;

CREATE VIEW vstocks AS
  SELECT p.product_key, p.product_name, p.product_type_key, t.product_type_name
  FROM product p LEFT OUTER JOIN product_type t ON t.product_type_key = p.product_type_key;

CREATE TABLE asset (
  asset_key VARCHAR(50) NOT NULL PRIMARY KEY,
  assetnumber VARCHAR(255),
  product_key VARCHAR(50),
  assign_key VARCHAR(50),
  purchase_orders_key VARCHAR(50),
  isscrap VARCHAR(1),
  is_back_to_factory VARCHAR(1),
  isdelete INT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE purchase_orders (
  purchase_orders_key VARCHAR(50) NOT NULL PRIMARY KEY,
  product_key VARCHAR(50),
  software_assetnumber VARCHAR(255),
  software_isscrap VARCHAR(1),
  is_back_to_factory VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE assign (
  assign_key VARCHAR(50) NOT NULL PRIMARY KEY,
  asset_key VARCHAR(50),
  purchase_orders_key VARCHAR(50),
  assign_type VARCHAR(50),
  organization_key VARCHAR(50),
  users_key VARCHAR(50),
  owner_key VARCHAR(50),
  computer_guid VARCHAR(50),
  assign_status_key VARCHAR(50),
  creator_key VARCHAR(50),
  creation_date VARCHAR(14)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE assign_history (
  assign_history_key VARCHAR(50) NOT NULL PRIMARY KEY,
  assign_key VARCHAR(50),
  asset_key VARCHAR(50),
  purchase_orders_key VARCHAR(50),
  assign_type VARCHAR(50),
  organization_key VARCHAR(50),
  users_key VARCHAR(50),
  owner_key VARCHAR(50),
  computer_guid VARCHAR(50),
  assign_status_history_key VARCHAR(50),
  creator_key VARCHAR(50),
  creation_date VARCHAR(14),
  last_update VARCHAR(8),
  last_update_time VARCHAR(6)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE assign_status (
  assign_status_key VARCHAR(50) NOT NULL PRIMARY KEY,
  assign_status_type INT,
  item_key VARCHAR(50),
  assign_to_org_key VARCHAR(50),
  assign_to_user_key VARCHAR(50),
  loan_organization VARCHAR(255),
  loan_user VARCHAR(255),
  loan_phone VARCHAR(255),
  loan_date VARCHAR(14),
  loan_back_perhaps VARCHAR(14),
  loan_back_date VARCHAR(14),
  loan_memo TEXT,
  return_date VARCHAR(14),
  return_rec_writer_key VARCHAR(50),
  fix_date VARCHAR(14),
  fix_ok_date VARCHAR(14),
  fix_sender_key VARCHAR(50),
  fix_factory_key VARCHAR(50),
  fix_contact_user VARCHAR(255),
  fix_contact_phone VARCHAR(255),
  creator VARCHAR(50),
  update_by VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE assign_status_history (
  assign_status_history_key VARCHAR(50) NOT NULL PRIMARY KEY,
  assign_status_key VARCHAR(50),
  assign_status_type INT,
  loan_organization VARCHAR(255),
  loan_user VARCHAR(255),
  loan_phone VARCHAR(255),
  loan_date VARCHAR(14),
  loan_back_perhaps VARCHAR(14),
  loan_back_date VARCHAR(14),
  loan_memo TEXT,
  return_date VARCHAR(14),
  return_rec_writer_key VARCHAR(50),
  fix_date VARCHAR(14),
  fix_ok_date VARCHAR(14),
  fix_sender_key VARCHAR(50),
  fix_factory_key VARCHAR(50),
  fix_contact_user VARCHAR(255),
  fix_contact_phone VARCHAR(255),
  creator VARCHAR(50),
  update_by VARCHAR(50),
  last_update_date VARCHAR(8),
  last_update_time VARCHAR(6),
  assign_key VARCHAR(50),
  asset_key VARCHAR(50),
  product_name VARCHAR(255),
  org_key VARCHAR(50),
  users_key VARCHAR(50),
  computer_guid VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

-- The number of assets held in each organization.
CREATE VIEW vorg_product_count AS
  SELECT organization_key AS org_key, COUNT(*) AS product_count FROM assign GROUP BY organization_key;

-- Assets of the asset register and the computers they are linked to.
CREATE TABLE assets (
  asset_key VARCHAR(50) NOT NULL PRIMARY KEY,
  asset_id VARCHAR(255),
  equipment_name VARCHAR(255),
  equipment_type_key VARCHAR(50),
  custodian_orgkey VARCHAR(50),
  custodian_userkey VARCHAR(50),
  belbetra_serial VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE computer_relation (
  asset_key VARCHAR(50),
  belbetra_serial VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

-- Software grouped under one licensed name.
CREATE TABLE virtual_software (
  virtual_software_key VARCHAR(50) NOT NULL PRIMARY KEY,
  virtual_software_name VARCHAR(255),
  isdelete INT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE virtual_software_mapping (
  virtual_software_key VARCHAR(50),
  software_name VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

-- Alert rules, how they are sent, and who receives them for which organizations.
CREATE TABLE system_alert (
  system_alert_key VARCHAR(50) NOT NULL PRIMARY KEY,
  alert_type VARCHAR(50),
  alert_item VARCHAR(255),
  freespace VARCHAR(50),
  keywords TEXT,
  other_recipient TEXT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE system_send_alert_config (
  system_alert_key VARCHAR(50) NOT NULL PRIMARY KEY,
  email_enable VARCHAR(1),
  email_type INT,
  email_subject TEXT,
  email_time VARCHAR(50),
  msn_enable VARCHAR(1),
  msn_type INT,
  msn_time VARCHAR(50),
  sms_enable VARCHAR(1),
  sms_log_enable VARCHAR(1),
  sms_analysis_only VARCHAR(1),
  sms_type INT,
  sms_time VARCHAR(50),
  line_enable VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE system_alert_recevers (
  system_alert_recevers_key VARCHAR(50) NOT NULL PRIMARY KEY,
  system_alert_key VARCHAR(50),
  org_key VARCHAR(50),
  users_key VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

-- Items that policies refer to: applications, URLs, devices, watermark and upload white lists.
CREATE TABLE application (
  application_key VARCHAR(50) NOT NULL PRIMARY KEY,
  application_name VARCHAR(255),
  execute_file_name VARCHAR(255),
  window_title VARCHAR(255),
  description TEXT,
  alert_message TEXT,
  publisher VARCHAR(255),
  versionfilter VARCHAR(255),
  version_criteria VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE application_extension (
  application_extension_key VARCHAR(50) NOT NULL PRIMARY KEY,
  key_word VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE application_inheritance_group (
  `serial` CHAR(36) NOT NULL PRIMARY KEY,
  name VARCHAR(255),
  description TEXT,
  parent_key CHAR(36)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE application_inheritance_detail (
  `serial` CHAR(36) NOT NULL PRIMARY KEY,
  group_key CHAR(36),
  app_key CHAR(36)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE url (
  url_key VARCHAR(50) NOT NULL PRIMARY KEY,
  web_site_name VARCHAR(255),
  url TEXT,
  url_title VARCHAR(255),
  url_description TEXT,
  is_exception VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE usb_device (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  name VARCHAR(255),
  usbid VARCHAR(255),
  description TEXT,
  belbetra_serial VARCHAR(50),
  computer_guid VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE nic_white_list (
  `serial` CHAR(36) NOT NULL PRIMARY KEY,
  type INT,
  name VARCHAR(255),
  id VARCHAR(255),
  mac VARCHAR(255),
  description TEXT,
  belbetra_serial VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE scr_watermark_app (
  `serial` CHAR(36) NOT NULL PRIMARY KEY,
  category VARCHAR(255),
  process VARCHAR(255),
  memo TEXT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE water_mark_exception (
  `serial` CHAR(36) NOT NULL PRIMARY KEY,
  exception_type VARCHAR(10),
  process_name VARCHAR(255),
  printer_name VARCHAR(255),
  printer_model VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE web_upload_whitelist (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  title VARCHAR(255),
  url TEXT,
  memo TEXT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE web_upload_backup_whitelist (
  `serial` CHAR(36) NOT NULL PRIMARY KEY,
  title VARCHAR(255),
  url TEXT,
  memo TEXT
) DEFAULT CHARSET = utf8mb4;

-- The app store: apps, groups of apps, shelves of groups and whom a shelf is given to.
CREATE TABLE app_store_lists (
  `serial` CHAR(36) NOT NULL PRIMARY KEY,
  category VARCHAR(255),
  app VARCHAR(255),
  app_version VARCHAR(50),
  app_size INT,
  company VARCHAR(255),
  description TEXT,
  source_fullpath TEXT,
  account VARCHAR(255),
  pwd VARCHAR(255),
  domain VARCHAR(255),
  permission_type INT,
  md5 VARCHAR(255),
  is_company_customize VARCHAR(1),
  is_description_customize VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE app_store_group (
  `serial` CHAR(36) NOT NULL PRIMARY KEY,
  name VARCHAR(255),
  memo TEXT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE app_store_group_detail (
  `serial` CHAR(36) NOT NULL PRIMARY KEY,
  app_store_group_key CHAR(36),
  app_store_lists_key CHAR(36)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE app_store_on_shelf (
  `serial` CHAR(36) NOT NULL PRIMARY KEY,
  name VARCHAR(255),
  memo TEXT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE app_store_on_shelf_group (
  `serial` CHAR(36) NOT NULL PRIMARY KEY,
  app_store_on_shelf_key CHAR(36),
  app_store_group_key CHAR(36)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE app_store_on_shelf_apply (
  `serial` CHAR(36) NOT NULL PRIMARY KEY,
  app_store_on_shelf_key CHAR(36),
  deny_setting_type INT,
  item_key VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

-- Intel ME provisioning profiles and their sending to computers.
CREATE TABLE intel_me_provision (
  `serial` CHAR(36) NOT NULL PRIMARY KEY,
  profile_base64 LONGTEXT,
  pwd_encoded TEXT,
  md5 VARCHAR(255),
  profile_fullname TEXT,
  userid VARCHAR(255),
  modify_date DATETIME
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE intel_me_provision_detail (
  `serial` CHAR(36) NOT NULL PRIMARY KEY,
  provision_key CHAR(36),
  belbetra_serial VARCHAR(50),
  send_status VARCHAR(50),
  send_msg TEXT,
  provision_status VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

-- Items whose policy application changed and must be sent again.
CREATE TABLE policy_apply_change (
  `serial` CHAR(36) NOT NULL PRIMARY KEY,
  item_type INT,
  item_key VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

-- Passwords of encrypted files, recorded by the agents.
CREATE TABLE file_encrypt_pwd (
  file_encrypt_pwd_key VARCHAR(50) NOT NULL PRIMARY KEY,
  deny_rule_type INT,
  org_key VARCHAR(50),
  organization_name VARCHAR(255),
  main_key VARCHAR(255),
  computer_name VARCHAR(255),
  encrypt_type INT,
  pwd TEXT,
  create_date VARCHAR(8),
  create_time VARCHAR(6),
  writer_key VARCHAR(50),
  loginid VARCHAR(255),
  custodian VARCHAR(255),
  custodian_org VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

-- Intel vPro (AMT) logins of the computers.
CREATE TABLE intel_vpro_config (
  belbetra_serial VARCHAR(50),
  login_id VARCHAR(255),
  login_password VARCHAR(255),
  wired_activeip VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

-- Dashboard settings, kept by key.
CREATE TABLE dashboard_setting (
  dashboard_setting_key VARCHAR(50) NOT NULL PRIMARY KEY
) DEFAULT CHARSET = utf8mb4;

-- Applications that a policy denies or always denies (type 0 computers, 1 users).
CREATE TABLE policy_deny_app (
  `serial` CHAR(36) NOT NULL DEFAULT (UUID()) PRIMARY KEY,
  policy_key VARCHAR(50),
  app_key VARCHAR(50),
  type INT,
  always_deny VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

-- Policies: what each denies, audits and captures; is_default marks the default policy.
CREATE TABLE policy (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  is_offline_policy VARCHAR(1),
  is_customize_policy VARCHAR(1),
  is_default VARCHAR(1),
  policy_name VARCHAR(255),
  apply_by INT,
  gateways VARCHAR(8000),
  ssid_key TEXT,
  memo TEXT,
  deny_cd VARCHAR(1),
  deny_floppy VARCHAR(1),
  deny_external VARCHAR(1),
  deny_network_hd VARCHAR(1),
  deny_cd_attribute VARCHAR(10),
  deny_floppy_attribute VARCHAR(10),
  deny_external_attribute VARCHAR(10),
  deny_network_hd_attribute VARCHAR(10),
  deny_communicate_com VARCHAR(1),
  deny_communicate_lpt VARCHAR(1),
  deny_communicate_ultrared_rays VARCHAR(1),
  deny_communicate_usb VARCHAR(1),
  deny_ommunicate_blue_tooth VARCHAR(1),
  deny_communicate_ms_activesync VARCHAR(1),
  deny_modem VARCHAR(1),
  deny_wirless VARCHAR(1),
  deny_external_nic VARCHAR(1),
  storage_allow_time VARCHAR(255),
  storage_deny_mode INT,
  deny_usb_devices TEXT,
  software_deny_mode INT,
  application_key TEXT,
  software_allow_time VARCHAR(255),
  url_key TEXT,
  url_key_always_deny TEXT,
  url_allow_time VARCHAR(255),
  url_deny_mode INT,
  enable_files_audit VARCHAR(1),
  audit_action_add VARCHAR(1),
  audit_action_delete VARCHAR(1),
  audit_action_modify VARCHAR(1),
  audit_action_rename VARCHAR(1),
  enable_data_backup VARCHAR(1),
  save_file_path VARCHAR(255),
  account VARCHAR(255),
  `password` VARCHAR(255),
  domain_name VARCHAR(255),
  enable_capture VARCHAR(1),
  capture_range_time INT,
  capture_time INT,
  capture_type INT,
  capture_max_save_space INT,
  capture_space_type INT,
  captuer_application_key TEXT,
  enable_energy_saving VARCHAR(1),
  enable_screen_saving VARCHAR(1),
  screen_saving_idle_time INT,
  enable_power_saving VARCHAR(1),
  power_saving_mode VARCHAR(255),
  power_saving_idle_time INT,
  enable_alart_message VARCHAR(1),
  alart_message_left_time INT,
  audit_setting_app_usage VARCHAR(1),
  audit_setting_url VARCHAR(1),
  audit_setting_printer VARCHAR(1),
  audit_setting_im VARCHAR(1),
  deny_msn_transfer VARCHAR(1),
  enable_file_encrypt VARCHAR(1),
  file_encrypt_expire VARCHAR(1),
  file_encrypt_days INT,
  enable_device_deny VARCHAR(1),
  enable_appdeny VARCHAR(1),
  enable_urldeny VARCHAR(1),
  enable_prtscr_deny VARCHAR(1),
  water_print_enable VARCHAR(1),
  water_print_txtrule VARCHAR(255),
  water_print_position VARCHAR(255),
  deny_upload_file VARCHAR(1),
  deny_camera VARCHAR(1),
  deny_portable_device VARCHAR(1),
  water_mark_alpha INT,
  is_storagedeny_hddlow VARCHAR(1),
  storagedeny_hddlow_size INT,
  storagedeny_hddlow_type INT,
  is_auditlog_hddlow VARCHAR(1),
  auditlog_hddlow_size INT,
  auditlog_hddlow_type INT,
  is_gateway_enable VARCHAR(1),
  enable_network_flow VARCHAR(1),
  enable_recently VARCHAR(1),
  water_mark_fontname VARCHAR(255),
  water_mark_fonsize INT,
  skype_deny_screen_share VARCHAR(1),
  capture_image_quality INT,
  enable_green_software VARCHAR(1),
  netshare_deny VARCHAR(1),
  deny_camera_limited VARCHAR(1),
  deny_wirless_limited VARCHAR(1),
  deny_communicate_ultrared_rays_limited VARCHAR(1),
  deny_portable_device_limited VARCHAR(1),
  deny_modem_limited VARCHAR(1),
  deny_communicate_usb_limited VARCHAR(1),
  deny_ommunicate_blue_tooth_limited VARCHAR(1),
  deny_external_nic_limited VARCHAR(1),
  deny_communicate_lpt_limited VARCHAR(1),
  deny_cd_limited VARCHAR(1),
  deny_network_hd_limited VARCHAR(1),
  deny_floppy_limited VARCHAR(1),
  deny_external_limited VARCHAR(1),
  limited_start_time VARCHAR(14),
  limited_end_time VARCHAR(14),
  is_firewall_enable VARCHAR(1),
  deny_line_screen_capture VARCHAR(1),
  enable_violation_app VARCHAR(1),
  enable_violation_url VARCHAR(1),
  enable_violation_usb VARCHAR(1),
  enable_violation_portable VARCHAR(1),
  deny_qq_screen_capture VARCHAR(1),
  deny_wechat_screen_capture VARCHAR(1),
  qq_deny_screen_share VARCHAR(1),
  deny_upload_file_whitelist VARCHAR(1),
  wifi_location_control VARCHAR(1),
  item_key VARCHAR(50),
  deny_communicate_com_limited VARCHAR(1),
  whitelist_key TEXT,
  deny_msn_transfer_mode VARCHAR(255),
  deny_print_to_software VARCHAR(255),
  modify_history TEXT,
  apply_computer TEXT
) DEFAULT CHARSET = utf8mb4;

-- The policy applied to each computer, user or organization.
CREATE TABLE policy_apply (
  policy_apply_key CHAR(36) NOT NULL PRIMARY KEY,
  policy_key VARCHAR(50),
  deny_setting_type INT,
  item_key VARCHAR(50),
  is_offline_policy VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

-- Each item's policy apply memo, newest first (one row an item).
CREATE TABLE policy_apply_history (
  policy_apply_history_key CHAR(36) NOT NULL PRIMARY KEY,
  item_key VARCHAR(50) UNIQUE,
  deny_setting_type INT,
  policy_apply_memo TEXT,
  is_offline_policy VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

-- Which item's policy wins for a computer or user.
CREATE TABLE policy_priority (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  item_key VARCHAR(50),
  deny_setting_type INT,
  priority_item_key VARCHAR(50),
  is_offline_policy VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

-- The folders a policy audits.
CREATE TABLE policy_audit_files_detail (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  policy_key VARCHAR(50),
  scan_path VARCHAR(255),
  include_sub_folder VARCHAR(1),
  scan_conditions VARCHAR(255),
  audit_action_add VARCHAR(1),
  audit_action_delete VARCHAR(1),
  audit_action_modify VARCHAR(1),
  audit_action_rename VARCHAR(1),
  enable_data_backup VARCHAR(1),
  save_file_path VARCHAR(255),
  account VARCHAR(255),
  `password` VARCHAR(255),
  domain_name VARCHAR(255),
  audit_action_read VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

-- The programs whose screens a policy captures.
CREATE TABLE policy_screencapture_app (
  serial CHAR(36) NOT NULL DEFAULT (UUID()) PRIMARY KEY,
  policy_key VARCHAR(50),
  app_key VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

-- The URLs a policy denies.
CREATE TABLE policy_url (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  policy_key VARCHAR(50),
  url_key VARCHAR(50),
  always_deny VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

-- The USB devices a policy allows, read-only or not.
CREATE TABLE policy_usb_devices (
  serial CHAR(36) NOT NULL DEFAULT (UUID()) PRIMARY KEY,
  policy_key VARCHAR(50),
  usb_key VARCHAR(50),
  read_only VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

-- The portable devices a policy allows.
CREATE TABLE policy_portable_devices (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  policy_key VARCHAR(50),
  portable_devices_key VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

-- The network cards a policy allows.
CREATE TABLE policy_nic_white_list (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  policy_key VARCHAR(50),
  whitelist_key VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

-- The programs a policy keeps from printing.
CREATE TABLE policy_deny_print_app (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  policy_key VARCHAR(50),
  app_key VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

-- The firewall rules of a policy.
CREATE TABLE policy_firewall_rules (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  policy_key VARCHAR(50),
  firewall_rules_key VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

-- The web upload white list of a policy.
CREATE TABLE policy_web_upload_whitelist (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  policy_key VARCHAR(50),
  whitelist_key VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

-- The watermark exceptions of a policy.
CREATE TABLE policy_water_mark_exception (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  policy_key VARCHAR(50),
  water_mark_exception_key VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

-- The screen watermark settings of a policy.
CREATE TABLE policy_src_watermark (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  policy_key VARCHAR(50),
  `enable` VARCHAR(1),
  fullscreen VARCHAR(1),
  pic_start_x INT,
  pic_start_y INT,
  watermark_text VARCHAR(255),
  font VARCHAR(255),
  font_size INT,
  text_start_x INT,
  text_start_y INT,
  text_rotation INT,
  transparency INT,
  horizontal_spacing INT,
  vertical_spacing INT,
  text_color VARCHAR(255),
  fullfill VARCHAR(1),
  `type` VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

-- The programs that show the screen watermark.
CREATE TABLE policy_src_watermark_app (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  policy_key VARCHAR(50),
  app_key VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

-- The web upload backup settings of a policy.
CREATE TABLE policy_web_upload_backup (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  policy_key VARCHAR(50),
  `enable` VARCHAR(1),
  backup_path VARCHAR(255),
  available_space_limit INT,
  account VARCHAR(255),
  `password` VARCHAR(255),
  domain_name VARCHAR(255),
  whitelist_enable VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

-- The web upload backup white list of a policy.
CREATE TABLE policy_web_upload_backup_whitelist (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  policy_key VARCHAR(50),
  whitelist_key VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

-- The instant messengers whose file transfer a policy denies.
CREATE TABLE policy_deny_im_transfer (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  policy_key VARCHAR(50),
  im_name VARCHAR(255),
  deny_mode VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;


-- The users who receive a report subscription.
CREATE TABLE reports_subscription_recipient (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  subscription_key CHAR(36),
  users_key VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;
-- ==== helpdesk ====
-- Help desk: cases (tickets) and the closed ones moved to history, their handling records,
-- categories, statuses, priorities, related assets and computers; third-party providers and
-- their contacts. Status, priority and category rows are live while their flag is '1'.
CREATE TABLE hd_ticket_title (
  hd_ticket_title_key VARCHAR(50) NOT NULL PRIMARY KEY,
  hd_category_type_key VARCHAR(50),
  tt_no VARCHAR(50),
  tt_title VARCHAR(255),
  tt_content TEXT,
  tt_remark TEXT,
  tt_private TEXT,
  hd_ticket_status_key VARCHAR(50),
  hd_priority_type_key VARCHAR(50),
  tt_duedatetime DATETIME,
  tt_duedate VARCHAR(50),
  hd_related_assets_key VARCHAR(50),
  tt_req_users_key VARCHAR(50),
  hd_attch_list_key VARCHAR(50),
  tt_handletime VARCHAR(50),
  tt_handlecost DECIMAL(18,2),
  tt_relate_hd_ticket_title_key VARCHAR(50),
  tt_ticket_field01 TEXT,
  tt_ticket_field02 TEXT,
  tt_ticket_field03 TEXT,
  tt_ticket_field04 TEXT,
  tt_ticket_field05 TEXT,
  tt_ticket_field06 TEXT,
  tt_ticket_field07 TEXT,
  tt_ticket_field08 TEXT,
  tt_ticket_field09 TEXT,
  tt_ticket_field10 TEXT,
  tt_solution_list_key VARCHAR(50),
  tt_createdatetime DATETIME,
  tt_createdate VARCHAR(50),
  tt_create_users_key VARCHAR(50),
  tt_isdelete VARCHAR(1),
  tt_eng_users_key VARCHAR(50),
  telephone VARCHAR(255),
  belbetra_serial VARCHAR(50),
  email VARCHAR(255),
  ct_name VARCHAR(255),
  ct_desc TEXT,
  pt_name VARCHAR(50),
  ts_name VARCHAR(50),
  tt_create_users_disaplay_name VARCHAR(255),
  tt_eng_users_disaplay_name VARCHAR(255),
  tt_req_users_disaplay_name VARCHAR(255),
  tt_req_users_org_name VARCHAR(255),
  tt_reqfrom VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE hd_ticket_title_history LIKE hd_ticket_title;
ALTER TABLE hd_ticket_title_history CHANGE hd_ticket_title_key hd_ticket_title_history_key VARCHAR(50) NOT NULL;

CREATE TABLE hd_ticket_detail (
  hd_ticket_detail_key VARCHAR(50) NOT NULL PRIMARY KEY,
  tt_key VARCHAR(50),
  td_eng_users_key VARCHAR(50),
  td_eng_users_disaplay_name VARCHAR(255),
  td_bdatetime DATETIME,
  td_bdate VARCHAR(50),
  td_edatetime DATETIME,
  td_edate VARCHAR(50),
  td_handletime VARCHAR(50),
  hd_ticket_status_key VARCHAR(50),
  td_handlecost DECIMAL(18,2),
  td_handle_record TEXT,
  td_emailall VARCHAR(50),
  td_emaileng VARCHAR(50),
  td_emailreq VARCHAR(50),
  td_emailext TEXT,
  td_emailexts TEXT,
  td_isdelete VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE hd_category_type (
  hd_category_type_key VARCHAR(50) NOT NULL PRIMARY KEY,
  ct_name VARCHAR(255),
  ct_desc TEXT,
  ct_order VARCHAR(50),
  ct_parentkey VARCHAR(50),
  ct_parentname VARCHAR(255),
  ct_isdelete VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE hd_priority_type (
  hd_priority_type_key VARCHAR(50) NOT NULL PRIMARY KEY,
  pt_name VARCHAR(50),
  pt_desc TEXT,
  pt_order INT,
  pt_isdelete VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE hd_ticket_status (
  hd_ticket_status_key VARCHAR(50) NOT NULL PRIMARY KEY,
  ts_name VARCHAR(50),
  ts_desc TEXT,
  ts_order INT,
  ts_isdelete VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

-- A case's assets: one group key for the assets of a case, or the case's own key.
CREATE TABLE hd_related_assets (
  hd_related_assets_key VARCHAR(50),
  hd_ticket_title_key VARCHAR(50),
  asset_key VARCHAR(50),
  asset_type_name VARCHAR(255),
  asset_name VARCHAR(255),
  asset_id VARCHAR(255),
  risk_assessment VARCHAR(255),
  private_impact_assessment VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

-- The computers a case concerns.
CREATE TABLE hd_ticket_relinfo (
  hd_ticket_relinfo_key VARCHAR(50) NOT NULL PRIMARY KEY,
  hd_ticket_title_key VARCHAR(50),
  belbetra_serial VARCHAR(50),
  computer_name VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE helpdesk_3rd_party_provider (
  h3pv_key VARCHAR(50) NOT NULL PRIMARY KEY,
  h3pv_id VARCHAR(255),
  h3pv_name VARCHAR(255),
  h3pv_tel VARCHAR(255),
  h3pv_fax VARCHAR(255),
  h3pv_address VARCHAR(255),
  h3pv_email VARCHAR(255),
  h3pv_web VARCHAR(255),
  h3pv_paid_type VARCHAR(50),
  h3pv_desccription TEXT,
  isdelete INT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE h3pv_contact (
  h3pv_contact_key VARCHAR(50) NOT NULL PRIMARY KEY,
  h3pv_contact_name VARCHAR(255),
  h3pv_contact_title VARCHAR(255),
  h3pv_contact_telephone VARCHAR(255),
  h3pv_contact_ext VARCHAR(50),
  h3pv_contact_mobile_telephone VARCHAR(255),
  h3pv_contact_email VARCHAR(255),
  h3pv_key VARCHAR(50),
  isdelete INT
) DEFAULT CHARSET = utf8mb4;

-- SQL Server's dbo.GetFullCategoryName, as the case query calls it: "parent\name" of a category,
-- its name alone when it has no parent name (as QueryCategory's fullCategoryName).
DROP FUNCTION IF EXISTS GetFullCategoryName;
CREATE FUNCTION GetFullCategoryName(category_key VARCHAR(50)) RETURNS VARCHAR(1000) READS SQL DATA
  RETURN (SELECT CASE WHEN ct_parentname IS NULL OR ct_parentname = '' THEN ct_name ELSE CONCAT(ct_parentname, '\\', ct_name) END
          FROM hd_category_type WHERE hd_category_type_key = category_key LIMIT 1);

-- The statuses and priorities the code names: CLOSE is the status the closed-case query looks
-- for by its key.
INSERT INTO hd_ticket_status (hd_ticket_status_key, ts_name, ts_desc, ts_order, ts_isdelete) VALUES
  ('080dd53b-9f0a-4d19-bbba-28a8426d1aed', 'CLOSE', 'Closed', 4, '1'),
  ('5b0c7f0e-3c1d-4b7a-9a3e-2f6d1c8e0a01', 'OPEN', 'Open', 1, '1'),
  ('5b0c7f0e-3c1d-4b7a-9a3e-2f6d1c8e0a02', 'PENDING', 'Pending', 2, '1'),
  ('5b0c7f0e-3c1d-4b7a-9a3e-2f6d1c8e0a03', 'POSTPONED', 'Postponed', 3, '1');
INSERT INTO hd_priority_type (hd_priority_type_key, pt_name, pt_desc, pt_order, pt_isdelete) VALUES
  ('6c1d8a1f-4d2e-4c8b-8b4f-3a7e2d9f1b01', 'HIGH', 'High', 1, '1'),
  ('6c1d8a1f-4d2e-4c8b-8b4f-3a7e2d9f1b02', 'NORMAL', 'Normal', 2, '1'),
  ('6c1d8a1f-4d2e-4c8b-8b4f-3a7e2d9f1b03', 'LOW', 'Low', 3, '1');
-- ==== violation ====
-- Policy violations that the agents report: the event (violation_log) with its details by kind
-- (device, software, URL), and the history tables they are moved to. A move copies the rows
-- with SELECT *, so each history table has the columns of its table in the same order. The
-- dashboard (datacenterService) reads them too, so each is made only where missing.
CREATE TABLE IF NOT EXISTS violation_log (
  violation_log_key VARCHAR(50) NOT NULL PRIMARY KEY,
  belbetra_serial VARCHAR(50),
  computer_guid VARCHAR(50),
  computer_name VARCHAR(255),
  loginid VARCHAR(255),
  ip VARCHAR(255),
  userid VARCHAR(255),
  organization_name VARCHAR(255),
  custodian VARCHAR(255),
  custodian_org VARCHAR(255),
  policy_name VARCHAR(255),
  violation_datetime VARCHAR(14),
  violation_type VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS violation_log_history LIKE violation_log;

CREATE TABLE IF NOT EXISTS violation_log_device (
  violation_log_key VARCHAR(50) NOT NULL PRIMARY KEY,
  devicename VARCHAR(255),
  id VARCHAR(255),
  drive VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS violation_log_device_history LIKE violation_log_device;

CREATE TABLE IF NOT EXISTS violation_log_software (
  violation_log_key VARCHAR(50) NOT NULL PRIMARY KEY,
  software VARCHAR(255),
  title VARCHAR(255),
  `description` TEXT,
  `path` TEXT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS violation_log_software_history LIKE violation_log_software;

CREATE TABLE IF NOT EXISTS violation_log_url (
  violation_log_key VARCHAR(50) NOT NULL PRIMARY KEY,
  url_address TEXT,
  url_title TEXT,
  browser VARCHAR(255),
  browser_version VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS violation_log_url_history LIKE violation_log_url;

-- Unusual events (unusual_log) with their details by kind (device, interference with the agent,
-- watermark), and their history tables. unusual_log_interfer's key is a uniqueidentifier that
-- the code reads with BIN_TO_UUID.
CREATE TABLE unusual_log (
  unusual_log_key VARCHAR(50) NOT NULL PRIMARY KEY,
  belbetra_serial VARCHAR(50),
  organization_key VARCHAR(50),
  computer_guid VARCHAR(50),
  computer_name VARCHAR(255),
  loginid VARCHAR(255),
  ip VARCHAR(255),
  userid VARCHAR(255),
  organization_name VARCHAR(255),
  custodian VARCHAR(255),
  custodian_org VARCHAR(255),
  policy_name VARCHAR(255),
  unusual_datetime VARCHAR(14),
  unusual_type VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE unusual_log_history LIKE unusual_log;

CREATE TABLE unusual_log_device (
  unusual_log_key VARCHAR(50) NOT NULL PRIMARY KEY,
  devicename VARCHAR(255),
  deviceid VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE unusual_log_device_history LIKE unusual_log_device;

CREATE TABLE unusual_log_interfer (
  unusual_log_key CHAR(36) NOT NULL PRIMARY KEY,
  regpath TEXT,
  regname VARCHAR(255),
  regdata TEXT,
  filememo TEXT,
  levels VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE unusual_log_interfer_history LIKE unusual_log_interfer;

CREATE TABLE unusual_log_watermark (
  unusual_log_key VARCHAR(50) NOT NULL PRIMARY KEY,
  `filename` TEXT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE unusual_log_watermark_history LIKE unusual_log_watermark;

-- Daily statistics that the server computes from the logs, one row a day (audit_date yyyyMMdd):
-- a count, or one count a series where the detail is chosen by series.
CREATE TABLE statics_appusage (
  audit_date VARCHAR(8) NOT NULL PRIMARY KEY,
  computer_count INT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE statics_consolelog (
  audit_date VARCHAR(8) NOT NULL PRIMARY KEY,
  log_count INT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE statics_fileaudit (
  audit_date VARCHAR(8) NOT NULL PRIMARY KEY,
  auditadd INT,
  auditdel INT,
  auditmodify INT,
  auditren INT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE statics_imlog (
  audit_date VARCHAR(8) NOT NULL PRIMARY KEY,
  log_count INT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE statics_patchlog (
  audit_date VARCHAR(8) NOT NULL PRIMARY KEY,
  unpatch_count INT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE statics_printlog (
  audit_date VARCHAR(8) NOT NULL PRIMARY KEY,
  print_count INT,
  total_pages INT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE statics_software_change (
  audit_date VARCHAR(8) NOT NULL PRIMARY KEY,
  software_add INT,
  software_remove INT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE statics_system_change (
  audit_date VARCHAR(8) NOT NULL PRIMARY KEY,
  computer_name INT,
  userid INT,
  cpu INT,
  memory INT,
  os INT,
  ip INT,
  cdrom INT,
  video_adapter INT,
  nic INT,
  hdd INT,
  usbadd INT,
  usbremove INT,
  deviceadd INT,
  deviceremove INT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE statics_url (
  audit_date VARCHAR(8) NOT NULL PRIMARY KEY,
  url_count INT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE statics_warranty (
  audit_date VARCHAR(8) NOT NULL PRIMARY KEY,
  expired_count INT
) DEFAULT CHARSET = utf8mb4;

-- Logs that the statistics details and the audit logs both read.
CREATE TABLE appusage (
  serial VARCHAR(50) NOT NULL PRIMARY KEY,
  belbetra_serial VARCHAR(50),
  uses_date VARCHAR(14),
  computer_guid VARCHAR(50),
  computer_name VARCHAR(255),
  organization_key VARCHAR(50),
  organization_name VARCHAR(255),
  userid VARCHAR(255),
  loginid VARCHAR(255),
  custodian VARCHAR(255),
  custodian_org VARCHAR(255),
  isgreensoftware VARCHAR(1),
  process VARCHAR(255),
  process_path TEXT,
  windowcaption TEXT,
  description TEXT,
  alltime INT,
  activetime INT,
  publisher VARCHAR(255),
  product VARCHAR(255),
  version VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE files_audit_log (
  files_audit_log_key VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_name VARCHAR(255),
  affect_file TEXT,
  audit_action VARCHAR(50),
  affect_date VARCHAR(8),
  affect_time VARCHAR(6),
  computer_guid VARCHAR(50),
  org_key VARCHAR(50),
  custodian VARCHAR(255),
  custodian_org VARCHAR(255),
  userid VARCHAR(255),
  ip VARCHAR(255),
  loginid VARCHAR(255),
  organization_name VARCHAR(255),
  rule_name VARCHAR(255),
  audit_type VARCHAR(50),
  audit_mode VARCHAR(50),
  audit_value TEXT,
  affect_filepath TEXT,
  affect_filesize BIGINT,
  affect_filetype VARCHAR(50),
  affectuser VARCHAR(255),
  process VARCHAR(255),
  extstorname VARCHAR(255),
  extstorusbid VARCHAR(255),
  uncpath TEXT,
  drivetype VARCHAR(50),
  belbetra_serial VARCHAR(50),
  affect_file_unicode TEXT,
  affect_filepath_unicode TEXT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE imlog (
  serial VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_name VARCHAR(255),
  imname VARCHAR(255),
  starttime VARCHAR(14),
  endtime VARCHAR(14),
  records LONGTEXT,
  computer_guid VARCHAR(50),
  userid VARCHAR(255),
  loginid VARCHAR(255),
  organization_name VARCHAR(255),
  org_key VARCHAR(50),
  title VARCHAR(255),
  custodian VARCHAR(255),
  custodian_org VARCHAR(255),
  belbetra_serial VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE url_audit (
  url_audit_key VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_name VARCHAR(255),
  url_address TEXT,
  audit_date VARCHAR(8),
  audit_time VARCHAR(6),
  computer_guid VARCHAR(50),
  userid VARCHAR(255),
  loginid VARCHAR(255),
  organization_name VARCHAR(255),
  org_key VARCHAR(50),
  change_type VARCHAR(50),
  url_title TEXT,
  custodian VARCHAR(255),
  custodian_org VARCHAR(255),
  browser VARCHAR(255),
  browser_version VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

-- The warranty statistics read the asset's warranty date (yyyyMMdd), order number, memo and status.
ALTER TABLE assets
  ADD COLUMN IF NOT EXISTS purchase_order_no VARCHAR(255),
  ADD COLUMN IF NOT EXISTS warranty VARCHAR(8),
  ADD COLUMN IF NOT EXISTS memo TEXT,
  ADD COLUMN IF NOT EXISTS status_key VARCHAR(50);

-- Organizations and users for reports: one row an organization (users_key NULL) and one row a
-- user (org_key NULL), org_name the full name of the organization (the user's organization).
CREATE VIEW v_rpt_orguser AS
  SELECT NULL AS users_key, org_key, fullname AS org_name FROM vorg
  UNION ALL
  SELECT u.users_key, NULL AS org_key, o.fullname AS org_name
  FROM users u LEFT OUTER JOIN vorg o ON o.org_key = u.org_key;
-- ==== reports ====
-- Reports that a subscription may run.
ALTER TABLE reports ADD COLUMN IF NOT EXISTS is_subscriptable VARCHAR(1);

-- Report subscriptions: the subscription, its schedule (one of hour, day, week, month by
-- subscript_type 0 to 3, keyed by the subscription's serial), the report it runs, its parameters.
CREATE TABLE reports_subscription (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  subscription_report_key CHAR(36),
  report_format VARCHAR(50),
  sys_dbtype VARCHAR(50),
  sys_db VARCHAR(255),
  sys_Lang VARCHAR(50),
  start_date VARCHAR(50),
  end_date VARCHAR(50),
  is_disabled VARCHAR(1),
  subscript_type VARCHAR(1),
  start_time VARCHAR(50),
  memo TEXT,
  subscription_name VARCHAR(255),
  function_type INT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE reports_subscription_hour (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  h_intval_h INT,
  h_intval_m INT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE reports_subscription_day (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  d_type VARCHAR(1),
  d_intval_d INT,
  d_weekday VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE reports_subscription_week (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  w_intval_w INT,
  w_weekday VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE reports_subscription_month (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  m_months VARCHAR(50),
  m_type VARCHAR(1),
  m_days VARCHAR(255),
  m_weeks INT,
  m_weekday VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE reports_subscription_report (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  report_name VARCHAR(255),
  report_frx_base64 LONGTEXT,
  report_xml_base64 LONGTEXT,
  report_frx_sha1 VARCHAR(64),
  report_xml_sha1 VARCHAR(64),
  report_frxbase_base64 LONGTEXT,
  report_frxbase_sha1 VARCHAR(64),
  reports_key VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE reports_subscription_parameters (
  serial CHAR(36) NOT NULL PRIMARY KEY,
  subscription_key CHAR(36),
  name VARCHAR(255),
  value TEXT,
  type VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

-- Virtual software groups: their licence data, the licences given to computers and those kept
-- for computers by name.
ALTER TABLE virtual_software
  ADD COLUMN IF NOT EXISTS is_audit VARCHAR(1),
  ADD COLUMN IF NOT EXISTS authorize_type VARCHAR(255),
  ADD COLUMN IF NOT EXISTS version VARCHAR(255),
  ADD COLUMN IF NOT EXISTS memo TEXT,
  ADD COLUMN IF NOT EXISTS user_field1 VARCHAR(255),
  ADD COLUMN IF NOT EXISTS user_field2 VARCHAR(255),
  ADD COLUMN IF NOT EXISTS user_field3 VARCHAR(255),
  ADD COLUMN IF NOT EXISTS user_field4 VARCHAR(255),
  ADD COLUMN IF NOT EXISTS user_field5 VARCHAR(255),
  ADD COLUMN IF NOT EXISTS user_field6 VARCHAR(255),
  ADD COLUMN IF NOT EXISTS user_field7 VARCHAR(255),
  ADD COLUMN IF NOT EXISTS user_field8 VARCHAR(255),
  ADD COLUMN IF NOT EXISTS user_field9 VARCHAR(255),
  ADD COLUMN IF NOT EXISTS user_field10 VARCHAR(255),
  ADD COLUMN IF NOT EXISTS softwareLicense_count INT,
  ADD COLUMN IF NOT EXISTS warranty VARCHAR(8),
  ADD COLUMN IF NOT EXISTS photo TEXT,
  ADD COLUMN IF NOT EXISTS virtual_software_category VARCHAR(255),
  ADD COLUMN IF NOT EXISTS is_custom VARCHAR(1),
  ADD COLUMN IF NOT EXISTS is_automapping VARCHAR(1);

CREATE TABLE virtual_software_license (
  serial VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(50),
  virtual_software_key VARCHAR(50),
  virtual_software_key_assign VARCHAR(50),
  embedded_license VARCHAR(1),
  belbetra_serial VARCHAR(50),
  userfield1 VARCHAR(255),
  userfield2 VARCHAR(255),
  userfield3 VARCHAR(255),
  userfield4 VARCHAR(255),
  userfield5 VARCHAR(255),
  userfield6 VARCHAR(255),
  userfield7 VARCHAR(255),
  userfield8 VARCHAR(255),
  userfield9 VARCHAR(255),
  userfield10 VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE virtual_software_preassign (
  serial VARCHAR(50) NOT NULL PRIMARY KEY,
  computername VARCHAR(255),
  virtual_software_key VARCHAR(50),
  memo TEXT,
  userfield1 VARCHAR(255),
  userfield2 VARCHAR(255),
  userfield3 VARCHAR(255),
  userfield4 VARCHAR(255),
  userfield5 VARCHAR(255),
  userfield6 VARCHAR(255),
  userfield7 VARCHAR(255),
  userfield8 VARCHAR(255),
  userfield9 VARCHAR(255),
  userfield10 VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

-- The computers (belbetra rows not deleted) that have software of the virtual software group
-- installed, among those the user may see: all for the administrator or no user, else those of
-- the organizations of the user's security groups (with the unassigned ones where a group holds
-- the empty organization), as SecurityBase.getBindOrganizationSQLCondition1 limits them.
DROP FUNCTION IF EXISTS install_count;
CREATE FUNCTION install_count(vkey VARCHAR(50), ukey VARCHAR(50)) RETURNS INT READS SQL DATA
RETURN (
  SELECT COUNT(DISTINCT b.computer_guid)
    FROM software s
   INNER JOIN belbetra b ON s.belbetra_serial = b.serial AND b.isdelete = 0
   INNER JOIN virtual_software_mapping m ON m.virtual_software_key = vkey AND m.software_name = s.software
   WHERE IFNULL(ukey, '') IN ('', 'administrator_user_key')
      OR b.organization_key IN (
           SELECT o.organization_key FROM security_group_organization o
            INNER JOIN security_group_member gm ON gm.security_group_key = o.security_group_key
            INNER JOIN security_groups g ON g.security_group_key = o.security_group_key AND g.isdelete = 0
            WHERE gm.users_key = ukey)
      OR (EXISTS (
           SELECT 1 FROM security_group_organization o
            INNER JOIN security_group_member gm ON gm.security_group_key = o.security_group_key
            INNER JOIN security_groups g ON g.security_group_key = o.security_group_key AND g.isdelete = 0
            WHERE gm.users_key = ukey AND IFNULL(o.organization_key, '') = '')
          AND (IFNULL(b.organization_key, '') IN ('', 'unassigned')
               OR b.organization_key NOT IN (SELECT org_key FROM organization_group WHERE IFNULL(isdelete, 0) = 0))));

-- Assignment status of assets as the temple report reads it, now and in its history.
ALTER TABLE assign_status
  ADD COLUMN IF NOT EXISTS product_key VARCHAR(50),
  ADD COLUMN IF NOT EXISTS assetnumber VARCHAR(255),
  ADD COLUMN IF NOT EXISTS assign_key VARCHAR(50),
  ADD COLUMN IF NOT EXISTS owner_org_key VARCHAR(50),
  ADD COLUMN IF NOT EXISTS product_name VARCHAR(255),
  ADD COLUMN IF NOT EXISTS write_date_time VARCHAR(14),
  ADD COLUMN IF NOT EXISTS is_software INT;

CREATE TABLE IF NOT EXISTS assign_status_history_detail (
  item_key VARCHAR(50),
  product_key VARCHAR(50),
  assetnumber VARCHAR(255),
  assign_key VARCHAR(50),
  product_name VARCHAR(255),
  write_date_time VARCHAR(14),
  is_software INT,
  assign_status_no INT,
  scrap_reason INT,
  loan_user_org_name VARCHAR(255),
  assign_to_org_name VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;
-- ==== assets ====
-- Assets, their status changes and life cycle statuses, products, the dashboard's sources,
-- the PC detail tree, agent install lists, anti-theft and the CPE dictionary export. Tables
-- another area may also hold are made only where missing; columns are added only where missing
-- (the logs that the audit logs keep too get each column that way).

ALTER TABLE assets
  ADD COLUMN IF NOT EXISTS `version` VARCHAR(255),
  ADD COLUMN IF NOT EXISTS model_type VARCHAR(255),
  ADD COLUMN IF NOT EXISTS price DECIMAL(18,2),
  ADD COLUMN IF NOT EXISTS purchase_order_no VARCHAR(255),
  ADD COLUMN IF NOT EXISTS depreciation_years INT,
  ADD COLUMN IF NOT EXISTS asset_residual DECIMAL(18,2),
  ADD COLUMN IF NOT EXISTS acceptance_date VARCHAR(14),
  ADD COLUMN IF NOT EXISTS date_storage VARCHAR(14),
  ADD COLUMN IF NOT EXISTS warranty VARCHAR(14),
  ADD COLUMN IF NOT EXISTS dealers VARCHAR(50),
  ADD COLUMN IF NOT EXISTS dealer_contact VARCHAR(255),
  ADD COLUMN IF NOT EXISTS maintenance_companies_key VARCHAR(50),
  ADD COLUMN IF NOT EXISTS maintenance_number VARCHAR(255),
  ADD COLUMN IF NOT EXISTS maintenance_due_date VARCHAR(14),
  ADD COLUMN IF NOT EXISTS leasing_companies_key VARCHAR(50),
  ADD COLUMN IF NOT EXISTS rental_odd_numbers VARCHAR(255),
  ADD COLUMN IF NOT EXISTS rental_costs DECIMAL(18,2),
  ADD COLUMN IF NOT EXISTS lease_expiration_date VARCHAR(14),
  ADD COLUMN IF NOT EXISTS status_key VARCHAR(50),
  ADD COLUMN IF NOT EXISTS status_change_date VARCHAR(14),
  ADD COLUMN IF NOT EXISTS status_change_notes TEXT,
  ADD COLUMN IF NOT EXISTS historical_assets_state_records TEXT,
  ADD COLUMN IF NOT EXISTS date_insurance VARCHAR(14),
  ADD COLUMN IF NOT EXISTS insured VARCHAR(255),
  ADD COLUMN IF NOT EXISTS ip_address VARCHAR(255),
  ADD COLUMN IF NOT EXISTS `location` VARCHAR(255),
  ADD COLUMN IF NOT EXISTS asset_photos TEXT,
  ADD COLUMN IF NOT EXISTS memo TEXT,
  ADD COLUMN IF NOT EXISTS user_field1 VARCHAR(255),
  ADD COLUMN IF NOT EXISTS user_field2 VARCHAR(255),
  ADD COLUMN IF NOT EXISTS user_field3 VARCHAR(255),
  ADD COLUMN IF NOT EXISTS user_field4 VARCHAR(255),
  ADD COLUMN IF NOT EXISTS user_field5 VARCHAR(255),
  ADD COLUMN IF NOT EXISTS user_field6 VARCHAR(255),
  ADD COLUMN IF NOT EXISTS user_field7 VARCHAR(255),
  ADD COLUMN IF NOT EXISTS user_field8 VARCHAR(255),
  ADD COLUMN IF NOT EXISTS user_field9 VARCHAR(255),
  ADD COLUMN IF NOT EXISTS user_field10 VARCHAR(255),
  ADD COLUMN IF NOT EXISTS last_updated_user_key VARCHAR(50),
  ADD COLUMN IF NOT EXISTS last_updated_date VARCHAR(14),
  ADD COLUMN IF NOT EXISTS quantity INT,
  ADD COLUMN IF NOT EXISTS mac VARCHAR(255),
  ADD COLUMN IF NOT EXISTS currency VARCHAR(50),
  ADD COLUMN IF NOT EXISTS private_impact_assessment VARCHAR(255),
  ADD COLUMN IF NOT EXISTS risk_assessment VARCHAR(255),
  ADD COLUMN IF NOT EXISTS serial_number VARCHAR(255);

CREATE TABLE IF NOT EXISTS assets_status_change (
  assets_status_change_key VARCHAR(50) NOT NULL PRIMARY KEY,
  status_key VARCHAR(50),
  status_change_date VARCHAR(14),
  status_change_notes TEXT,
  asset_key VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

-- Asset statuses that the users add beside the built-in ones.
CREATE TABLE IF NOT EXISTS product_status (
  status_key VARCHAR(50) NOT NULL PRIMARY KEY,
  descript VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

ALTER TABLE product ADD COLUMN IF NOT EXISTS isdelete INT DEFAULT 0;

-- Users with their organization's names.
CREATE OR REPLACE VIEW vuserorg AS
  SELECT u.users_key, u.disaplay_name, u.org_key, o.org_name, o.fullname
  FROM users u LEFT OUTER JOIN vorg o ON o.org_key = u.org_key;

-- Computer columns that the dashboard and the life cycle read.
ALTER TABLE belbetra
  ADD COLUMN IF NOT EXISTS first_write_date VARCHAR(14),
  ADD COLUMN IF NOT EXISTS shutdownorreboottime VARCHAR(20),
  ADD COLUMN IF NOT EXISTS os_iswow64 VARCHAR(1),
  ADD COLUMN IF NOT EXISTS system_dmi_version VARCHAR(255);

ALTER TABLE intel_vpro_config ADD COLUMN IF NOT EXISTS is_vpro VARCHAR(1);

-- Computers found on the network without the agent.
CREATE TABLE IF NOT EXISTS uninstalllist (
  computername VARCHAR(255),
  ip_address VARCHAR(255),
  category VARCHAR(50)
) DEFAULT CHARSET = utf8mb4;

-- Settings kept by name; the rows the code updates exist from the start.
CREATE TABLE IF NOT EXISTS parameters (
  parameter VARCHAR(255) NOT NULL PRIMARY KEY,
  `value` TEXT
) DEFAULT CHARSET = utf8mb4;
INSERT IGNORE INTO parameters (parameter, `value`) VALUES
  ('cpe_info', ''), ('cpe_api_server', ''), ('cpe_api_client', ''), ('ITConsole_Dashboard_TaskList', '');

-- What the agents report: hot fixes, running processes, power status, monitor alerts,
-- application usage, recently opened documents, the hardware of the PC detail tree.
CREATE TABLE IF NOT EXISTS hotfix (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(50),
  belbetra_serial VARCHAR(50),
  hotfix VARCHAR(255),
  product VARCHAR(255),
  description TEXT,
  installdate VARCHAR(14)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS tasklist_log (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  belbetra_serial VARCHAR(50),
  process VARCHAR(255),
  audit_datetime VARCHAR(14)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS power_status_log (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  belbetra_serial VARCHAR(50),
  computer_name VARCHAR(255),
  loginid VARCHAR(255),
  ip VARCHAR(255),
  custodian VARCHAR(255),
  custodian_org VARCHAR(255),
  org_key VARCHAR(50),
  `status` VARCHAR(10),
  status_datetime VARCHAR(20)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS itmonitor_log (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  hostname VARCHAR(255),
  audit_type VARCHAR(10),
  audit_datetime VARCHAR(14),
  audit_data TEXT
) DEFAULT CHARSET = utf8mb4;


CREATE TABLE IF NOT EXISTS recentlylog (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY
) DEFAULT CHARSET = utf8mb4;
ALTER TABLE recentlylog
  ADD COLUMN IF NOT EXISTS computer_guid VARCHAR(50),
  ADD COLUMN IF NOT EXISTS belbetra_serial VARCHAR(50),
  ADD COLUMN IF NOT EXISTS computername VARCHAR(255),
  ADD COLUMN IF NOT EXISTS loginid VARCHAR(255),
  ADD COLUMN IF NOT EXISTS custodian VARCHAR(255),
  ADD COLUMN IF NOT EXISTS custodian_org VARCHAR(255),
  ADD COLUMN IF NOT EXISTS filename TEXT,
  ADD COLUMN IF NOT EXISTS filetime VARCHAR(14);


CREATE TABLE IF NOT EXISTS physical_disk (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  belbetra_serial VARCHAR(50),
  disk_name VARCHAR(255),
  disk_size VARCHAR(50),
  is_system_disk VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS bluetooths (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  belbetra_serial VARCHAR(50),
  bluetooth_name VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS infrareds (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  belbetra_serial VARCHAR(50),
  infrared_name VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

ALTER TABLE tcpips ADD COLUMN IF NOT EXISTS belbetra_serial VARCHAR(50);
ALTER TABLE monitor ADD COLUMN IF NOT EXISTS belbetra_serial VARCHAR(50);
ALTER TABLE software ADD COLUMN IF NOT EXISTS antivirus_sort VARCHAR(10);

-- Agent install programs.
CREATE TABLE IF NOT EXISTS agentinstall (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  itsetup_name VARCHAR(255),
  agentsource TEXT,
  installpath TEXT,
  installpath_internet TEXT,
  module VARCHAR(255),
  memo TEXT,
  is_default VARCHAR(1),
  isdelete VARCHAR(1),
  modify_history TEXT
) DEFAULT CHARSET = utf8mb4;

-- Lost or stolen computers and the location reports of their agents.
CREATE TABLE IF NOT EXISTS antitheft (
  antitheft_key VARCHAR(50) NOT NULL PRIMARY KEY,
  belbetra_serial VARCHAR(50),
  computer_guid VARCHAR(50),
  computername VARCHAR(255),
  os VARCHAR(255),
  organization_key VARCHAR(50),
  org_name VARCHAR(255),
  userkey VARCHAR(50),
  disaplay_name VARCHAR(255),
  userid VARCHAR(255),
  telephone VARCHAR(255),
  email VARCHAR(255),
  lost_datetime VARCHAR(14),
  lost_reason VARCHAR(255),
  lost_memo TEXT,
  isfound VARCHAR(1),
  enable_at VARCHAR(1),
  trace_freq VARCHAR(10),
  enable_geolocation VARCHAR(1),
  enable_webcam VARCHAR(1),
  enable_lock VARCHAR(1),
  enable_shutdown VARCHAR(1),
  enable_nicinfo VARCHAR(1),
  enable_alarm VARCHAR(1),
  enable_alertemail VARCHAR(1),
  alertemail TEXT,
  enable_cmd VARCHAR(1),
  cmd TEXT,
  enable_message VARCHAR(1),
  message_text TEXT,
  isdelete VARCHAR(1)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS antitheft_log (
  antitheft_log_key VARCHAR(50) NOT NULL PRIMARY KEY,
  antitheft_key VARCHAR(50),
  computer_guid VARCHAR(50),
  belbetra_serial VARCHAR(50),
  audit_datetime VARCHAR(14),
  public_ip VARCHAR(255),
  private_ip VARCHAR(255),
  ap_mac_address VARCHAR(255),
  ap_ssid VARCHAR(255),
  ap_ss VARCHAR(50),
  accuracy VARCHAR(50),
  latitude VARCHAR(50),
  longitude VARCHAR(50),
  webcamdata LONGTEXT,
  mapdata LONGTEXT
) DEFAULT CHARSET = utf8mb4;

-- The CPE dictionary, the software it names, vendor names, and the exported lists.
CREATE TABLE IF NOT EXISTS cpe_dictionary (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  cpetitle VARCHAR(500),
  cpe23 VARCHAR(500),
  cpe_part VARCHAR(10),
  cpe_vendor VARCHAR(255),
  cpe_product VARCHAR(255),
  cpe_version VARCHAR(255),
  cpe_update VARCHAR(255),
  cpe_edition VARCHAR(255),
  cpe_language VARCHAR(255),
  cpe_sw_edition VARCHAR(255),
  cpe_target_sw VARCHAR(255),
  cpe_target_hw VARCHAR(255),
  cpe_other VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS cpe_common_software (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  publisher VARCHAR(255),
  software VARCHAR(255),
  `version` VARCHAR(255),
  cpetitle VARCHAR(500),
  cpe23 VARCHAR(500)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS cpe_vendor_mapping (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  belbetra_vendor VARCHAR(255),
  cpe_vendor VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS cpe_export_list (
  `serial` VARCHAR(50) NOT NULL PRIMARY KEY,
  cpe_oid VARCHAR(255),
  cpe_oname VARCHAR(255),
  cpe_quantity VARCHAR(50),
  cpe_product VARCHAR(255),
  cpe_vendor VARCHAR(255),
  cpe_version VARCHAR(255),
  cpetitle VARCHAR(500),
  cpe23 VARCHAR(500),
  kbid VARCHAR(50),
  create_date VARCHAR(17),
  function_type VARCHAR(1),
  asset_type VARCHAR(10),
  export_type VARCHAR(10),
  author VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;
-- ==== audit ====
-- Audit logs the agents write, each with the history table its rows are moved to. A history
-- table that takes its rows by INSERT ... SELECT * (or a SELECT without a column list) holds the
-- same columns in the same order as its live table. Dates and times are yyyyMMdd / HHmmss /
-- yyyyMMddHHmmss text. The logs that the statistics also read (appusage, files_audit_log, imlog,
-- url_audit) stand with the violation logs above.

-- The history of appusage.
CREATE TABLE appusage_history LIKE appusage;

-- Audited e-mails and their attachments.
CREATE TABLE email_audit (
  email_audit_key VARCHAR(50) NOT NULL PRIMARY KEY,
  received_date VARCHAR(14),
  email_from VARCHAR(255),
  email_tos TEXT,
  email_ccs TEXT,
  email_bccs TEXT,
  email_subject TEXT,
  email_content LONGTEXT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE email_audit_attach (
  email_audit_attach_key VARCHAR(50) NOT NULL PRIMARY KEY,
  email_audit_key VARCHAR(50),
  attach_name VARCHAR(255),
  attach_file LONGBLOB
) DEFAULT CHARSET = utf8mb4;

-- The history of files_audit_log.
CREATE TABLE files_audit_log_history LIKE files_audit_log;
ALTER TABLE files_audit_log_history CHANGE files_audit_log_key files_audit_log_history_key VARCHAR(50) NOT NULL;

-- The history of imlog.
CREATE TABLE imlog_history LIKE imlog;

-- Agents removed from and installed on the computers, the files they hand out and the file
-- columns each module's file information fills.
CREATE TABLE agent_itremove (
  serial VARCHAR(50) NOT NULL PRIMARY KEY,
  belbetra_serial VARCHAR(50),
  computer_guid VARCHAR(50),
  computername VARCHAR(255),
  loginid VARCHAR(255),
  ip VARCHAR(255),
  pwd VARCHAR(255),
  auditdate VARCHAR(14)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE agent_itsetup (
  serial VARCHAR(50) NOT NULL PRIMARY KEY,
  belbetra_serial VARCHAR(50),
  computer_guid VARCHAR(50),
  computername VARCHAR(255),
  loginid VARCHAR(255),
  auditdate VARCHAR(14),
  old_version VARCHAR(255),
  new_version VARCHAR(255),
  setupparams TEXT,
  fileinfo TEXT,
  pwd VARCHAR(255),
  is_x64 VARCHAR(1),
  is_xp VARCHAR(1),
  itsetup_name VARCHAR(255),
  itsetup_result VARCHAR(255),
  itsetup_resmsg TEXT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE agent_itsetup_history LIKE agent_itsetup;

CREATE TABLE agent_itsetup_fileinfo (
  serial VARCHAR(50) NOT NULL PRIMARY KEY,
  agent_itsetup_key VARCHAR(50),
  module VARCHAR(50),
  finfo TEXT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE agent_itsetup_fileinfo_history LIKE agent_itsetup_fileinfo;

CREATE TABLE agent_filelist (
  serial VARCHAR(50) NOT NULL PRIMARY KEY,
  filename VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE agent_column_index (
  fileid VARCHAR(50) NOT NULL PRIMARY KEY,
  module VARCHAR(50),
  filename VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

-- Network traffic of the computers per period, and per network card in the detail.
CREATE TABLE netflowlog (
  serial VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(50),
  computer_name VARCHAR(255),
  org_key VARCHAR(50),
  userid VARCHAR(255),
  organization_name VARCHAR(255),
  custodian VARCHAR(255),
  custodian_org VARCHAR(255),
  loginid VARCHAR(255),
  sum_in BIGINT,
  sum_out BIGINT,
  start_datetime VARCHAR(14),
  end_datetime VARCHAR(14)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE netflowlog_history LIKE netflowlog;

CREATE TABLE netflowlog_detail (
  serial VARCHAR(50) NOT NULL PRIMARY KEY,
  netflowlog_key VARCHAR(50),
  nic VARCHAR(255),
  `type` VARCHAR(50),
  flow_in BIGINT,
  flow_out BIGINT,
  internet_in BIGINT,
  internet_out BIGINT,
  intranet_in BIGINT,
  intranet_out BIGINT
) DEFAULT CHARSET = utf8mb4;

-- Custodians of the patch, print and software change logs.
ALTER TABLE patch_log ADD custodian VARCHAR(255), ADD custodian_org VARCHAR(255);
ALTER TABLE print_log ADD custodian VARCHAR(255), ADD custodian_org VARCHAR(255);
ALTER TABLE print_log_history ADD custodian VARCHAR(255), ADD custodian_org VARCHAR(255);
ALTER TABLE software_change ADD custodian VARCHAR(255), ADD custodian_org VARCHAR(255);

CREATE TABLE software_change_history LIKE software_change;
ALTER TABLE software_change_history CHANGE software_change_key software_change_history_key VARCHAR(50) NOT NULL;

-- Recently opened documents of the computers (history).
CREATE TABLE recentlylog_history (
  serial VARCHAR(50) NOT NULL PRIMARY KEY,
  belbetra_serial VARCHAR(50),
  computer_guid VARCHAR(50),
  org_key VARCHAR(50),
  custodian VARCHAR(255),
  custodian_org VARCHAR(255),
  loginid VARCHAR(255),
  filename TEXT,
  filetime VARCHAR(14)
) DEFAULT CHARSET = utf8mb4;

-- Logons to the computers.
CREATE TABLE system_audit_log (
  system_audit_log_key VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(50),
  userid VARCHAR(255),
  computer_name VARCHAR(255),
  login_id VARCHAR(255),
  organization_name VARCHAR(255),
  org_key VARCHAR(50),
  audit_date VARCHAR(8),
  audit_time VARCHAR(6),
  ip_address VARCHAR(255),
  custodian VARCHAR(255),
  custodian_org VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE system_audit_log_history LIKE system_audit_log;
ALTER TABLE system_audit_log_history CHANGE system_audit_log_key system_audit_log_history_key VARCHAR(50) NOT NULL;

CREATE TABLE system_change_history LIKE system_change;
ALTER TABLE system_change_history CHANGE system_change_key system_change_history_key VARCHAR(50) NOT NULL;

-- Computers found running when they should have been shut down.
CREATE TABLE log_unshutdown_computer (
  serial VARCHAR(50) NOT NULL PRIMARY KEY,
  belbetra_serial VARCHAR(50),
  computername VARCHAR(255),
  loginid VARCHAR(255),
  custodian VARCHAR(255),
  custodian_org VARCHAR(255),
  smartping_datetime VARCHAR(14),
  org_key VARCHAR(50),
  ip VARCHAR(255),
  organization_name VARCHAR(255),
  userid VARCHAR(255)
) DEFAULT CHARSET = utf8mb4;

-- The history of url_audit.
CREATE TABLE url_audit_history LIKE url_audit;
ALTER TABLE url_audit_history CHANGE url_audit_key url_audit_history_key VARCHAR(50) NOT NULL;

-- Files uploaded through web pages and backed up by the agents.
CREATE TABLE web_upload_backup_log (
  serial VARCHAR(50) NOT NULL PRIMARY KEY,
  computer_guid VARCHAR(50),
  belbetra_serial VARCHAR(50),
  computer_name VARCHAR(255),
  loginid VARCHAR(255),
  userid VARCHAR(255),
  organization_name VARCHAR(255),
  organization_key VARCHAR(50),
  custodian VARCHAR(255),
  custodian_org VARCHAR(255),
  audit_date VARCHAR(17),
  modify_date VARCHAR(17),
  browser VARCHAR(255),
  url_address TEXT,
  url_title TEXT,
  filepath TEXT,
  filebakpath TEXT,
  filesize BIGINT
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE web_upload_backup_log_history LIKE web_upload_backup_log;

-- ==== asset checks ====
-- The stored date (yyyyMMdd) as the console shows it (yyyy/MM/dd); other text comes back as it is.
DROP FUNCTION IF EXISTS FormatDate;
CREATE FUNCTION FormatDate(d VARCHAR(255)) RETURNS VARCHAR(255) DETERMINISTIC
  RETURN IF(d REGEXP '^[0-9]{8}$', CONCAT(SUBSTRING(d, 1, 4), '/', SUBSTRING(d, 5, 2), '/', SUBSTRING(d, 7, 2)), d);
