-- The Enterprise database for MariaDB (sql_mode MSSQL,NO_BACKSLASH_ESCAPES, lower_case_table_names=1).
CREATE DATABASE Enterprise;
USE Enterprise;

CREATE TABLE Master_CdslStaticDataCode (CdslStaticData_ID INT AUTO_INCREMENT PRIMARY KEY, CdslStaticData_Description VARCHAR(200), CdslStaticData_FieldName VARCHAR(100), CdslStaticData_TypeCode VARCHAR(50), CdslStaticData_SubTypeCode VARCHAR(50));
CREATE TABLE Config_KRAStaticData (KRAStaticData_ID INT AUTO_INCREMENT PRIMARY KEY, KRAStaticData_Value VARCHAR(200), KRAStaticData_Type VARCHAR(100), KRAStaticData_TypeCode VARCHAR(50), KRAStaticData_Code VARCHAR(50), KRAStaticData_SubCode VARCHAR(50), KRAStaticData_KRAId INT);

CREATE TABLE Master_Geographical (Geographical_ID INT AUTO_INCREMENT PRIMARY KEY, Geographical_Description VARCHAR(200), Geographical_CdslID INT);
CREATE TABLE Master_Language (Language_ID INT AUTO_INCREMENT PRIMARY KEY, Language_Name VARCHAR(200), Langauge_CdslID INT);
CREATE TABLE tbl_master_education (edu_id INT AUTO_INCREMENT PRIMARY KEY, edu_education VARCHAR(200), edu_CdslID INT);
CREATE TABLE Master_Currency (Currency_ID INT AUTO_INCREMENT PRIMARY KEY, Currency_Name VARCHAR(200), Currency_Symbol VARCHAR(20), Currency_AlphaCode VARCHAR(20), Currency_InternationalCode VARCHAR(20), Currency_DecimalCharacter VARCHAR(5), Currency_DecimalPlaces VARCHAR(5), Currency_DecimalPortionName VARCHAR(50), Currency_DecimalPortionSymbol VARCHAR(20), Currency_AmountDisplayBasis VARCHAR(50), Currency_CDSLID INT);
CREATE TABLE Master_AnnualIncome (AnnualIncome_ID INT AUTO_INCREMENT PRIMARY KEY, AnnualIncome_Description VARCHAR(200), AnnualIncome_From VARCHAR(50), AnnualIncome_To VARCHAR(50), AnnualIncome_CdslID INT, AnnualIncome_CVLID INT, AnnualIncome_NDMLId INT, AnnualIncome_DotExID INT);
CREATE TABLE Master_Nationality (Nationality_ID INT AUTO_INCREMENT PRIMARY KEY, Nationality_Description VARCHAR(200), Nationality_CDSLid INT, Nationality_CVLid INT, Nationality_NDMLid INT, Nationality_DotExid INT);
CREATE TABLE tbl_master_legalStatus (lgl_id INT AUTO_INCREMENT PRIMARY KEY, lgl_legalStatus VARCHAR(200), lgl_CdslID INT, lgl_CVLID INT, lgl_NDMLId INT, lgl_DotExID INT);
CREATE TABLE Master_PanExemptCategory (PanExemptCategory_ID INT AUTO_INCREMENT PRIMARY KEY, PanExemptCategory_Description VARCHAR(200), PanExemptCategory_CdslID INT, PanExemptCategory_CVLID INT, PanExemptCategory_NDMLId INT, PanExemptCategory_DotExID INT);
CREATE TABLE tbl_master_profession (pro_id INT AUTO_INCREMENT PRIMARY KEY, pro_professionName VARCHAR(200), PRO_CdslID INT, PRO_CVLID INT, PRO_NDMLId INT, PRO_DotExID INT);
CREATE TABLE Master_AddressProof (AddressProof_ID INT AUTO_INCREMENT PRIMARY KEY, AddressProof_Description VARCHAR(200), AddressProof_CVLID INT, AddressProof_NDMLId INT, AddressProof_DotExID INT);
CREATE TABLE Master_IdentityProof (IdentityProof_ID INT AUTO_INCREMENT PRIMARY KEY, IdentityProof_Description VARCHAR(200), IdentityProof_CVLID INT, IdentityProof_NDMLId INT, IdentityProof_DotExID INT);
CREATE TABLE Master_NRIStatusProof (NRIStatusProof_ID INT AUTO_INCREMENT PRIMARY KEY, NRIStatusProof_Description VARCHAR(200), NRIStatusProof_CVLID INT, NRIStatusProof_NDMLId INT, NRIStatusProof_DotExID INT);
CREATE TABLE Master_NonIndividualStatus (NonIndividualStatus_ID INT AUTO_INCREMENT PRIMARY KEY, NonIndividualStatus_Description VARCHAR(200), NonIndividualStatus_CVLID INT, NonIndividualStatus_NDMLId INT, NonIndividualStatus_DotExID INT);
CREATE TABLE Master_PoliticalConnection (PoliticalConnection_ID INT AUTO_INCREMENT PRIMARY KEY, PoliticalConnection_Description VARCHAR(200), PoliticalConnection_CVLID INT, PoliticalConnection_NDMLId INT, PoliticalConnection_DotExID INT);
CREATE TABLE tbl_master_maritalstatus (mts_id INT AUTO_INCREMENT PRIMARY KEY, mts_maritalStatus VARCHAR(200), mts_CVLID INT, mts_NDMLId INT, mts_DotExID INT);
CREATE TABLE tbl_master_state (id INT AUTO_INCREMENT PRIMARY KEY, state VARCHAR(200), State_CVLID INT, State_NDMLId INT, State_DotExID INT);
CREATE TABLE tbl_master_country (cou_id INT AUTO_INCREMENT PRIMARY KEY, cou_country VARCHAR(200), Country_CvlID INT, Country_NDMLId INT, Country_DotExID INT);
CREATE TABLE tbl_master_contacttype (cnttpy_id INT AUTO_INCREMENT PRIMARY KEY, cnttpy_contactType VARCHAR(200), cnt_prefix VARCHAR(20), ContactType_CVLID INT, ContactType_NDMLId INT, ContactType_DotExID INT);

CREATE TABLE Master_CustomQuery (CustomQuery_ID INT AUTO_INCREMENT PRIMARY KEY, CustomQuery_ShortName VARCHAR(200), CustomQuery_QueryDeclare TEXT, CustomQuery_Query TEXT, CustomQuery_QueryValue TEXT, CustomQuery_CreateUser INT, CustomQuery_CreateDateTime VARCHAR(30));
CREATE TABLE Master_CustomQueryDetail (CustomQueryDetail_Id INT AUTO_INCREMENT PRIMARY KEY, CustomQueryDetail_CustomQueryID INT, CustomQueryDetail_Parameter VARCHAR(100), CustomQueryDetail_Text VARCHAR(200), CustomQueryDetail_Value VARCHAR(200), CustomQueryDetail_CreateDateTime DATETIME);
CREATE TABLE tbl_master_contact (cnt_internalId VARCHAR(20) PRIMARY KEY, cnt_firstName VARCHAR(100), cnt_middleName VARCHAR(100), cnt_lastName VARCHAR(100));
CREATE TABLE tbl_master_user (user_id INT AUTO_INCREMENT PRIMARY KEY, user_loginId VARCHAR(50), user_type CHAR(1), user_contactId VARCHAR(20));

-- Where CDSL_Mastertables puts an imported object's rows: its table, description and code columns in the grid's order.
CREATE TABLE Import_MasterTables (ObjectName VARCHAR(50) PRIMARY KEY, TableName VARCHAR(100), DescriptionColumn VARCHAR(100), Code1Column VARCHAR(100), Code2Column VARCHAR(100), Code3Column VARCHAR(100));
INSERT INTO Import_MasterTables VALUES
('Geographical','Master_Geographical','Geographical_Description','Geographical_CdslID',NULL,NULL),
('AnnualIncome','Master_AnnualIncome','AnnualIncome_Description','AnnualIncome_CdslID',NULL,NULL),
('Nationality','Master_Nationality','Nationality_Description','Nationality_CDSLid',NULL,NULL),
('Education','tbl_master_education','edu_education','edu_CdslID',NULL,NULL),
('LegalStatus','tbl_master_legalStatus','lgl_legalStatus','lgl_CdslID',NULL,NULL),
('Language','Master_Language','Language_Name','Langauge_CdslID',NULL,NULL),
('PanExemption','Master_PanExemptCategory','PanExemptCategory_Description','PanExemptCategory_CdslID',NULL,NULL),
('CdslOccupation','tbl_master_profession','pro_professionName','PRO_CdslID',NULL,NULL),
('Currency','Master_Currency','Currency_Name','Currency_CDSLID',NULL,NULL),
('AddressProof','Master_AddressProof','AddressProof_Description','AddressProof_CVLID','AddressProof_NDMLId','AddressProof_DotExID'),
('IdentityProof','Master_IdentityProof','IdentityProof_Description','IdentityProof_CVLID','IdentityProof_NDMLId','IdentityProof_DotExID'),
('PanExemptCategory','Master_PanExemptCategory','PanExemptCategory_Description','PanExemptCategory_CVLID','PanExemptCategory_NDMLId','PanExemptCategory_DotExID'),
('IndividualStatus','tbl_master_legalStatus','lgl_legalStatus','lgl_CVLID','lgl_NDMLId','lgl_DotExID'),
('NRIStatusProof','Master_NRIStatusProof','NRIStatusProof_Description','NRIStatusProof_CVLID','NRIStatusProof_NDMLId','NRIStatusProof_DotExID'),
('NonIndividualStatus','Master_NonIndividualStatus','NonIndividualStatus_Description','NonIndividualStatus_CVLID','NonIndividualStatus_NDMLId','NonIndividualStatus_DotExID'),
('Occupation','tbl_master_profession','pro_professionName','PRO_CVLID','PRO_NDMLId','PRO_DotExID'),
('PoliticalConnection','Master_PoliticalConnection','PoliticalConnection_Description','PoliticalConnection_CVLID','PoliticalConnection_NDMLId','PoliticalConnection_DotExID'),
('MaritalStatus','tbl_master_maritalstatus','mts_maritalStatus','mts_CVLID','mts_NDMLId','mts_DotExID'),
('State','tbl_master_state','state','State_CVLID','State_NDMLId','State_DotExID'),
('Country','tbl_master_country','cou_country','Country_CvlID','Country_NDMLId','Country_DotExID'),
('ContactType','tbl_master_contacttype','cnttpy_contactType','ContactType_CVLID','ContactType_NDMLId','ContactType_DotExID'),
('KRANationality','Master_Nationality','Nationality_Description','Nationality_CVLid','Nationality_NDMLid','Nationality_DotExid'),
('KRAAnnualIncome','Master_AnnualIncome','AnnualIncome_Description','AnnualIncome_CVLID','AnnualIncome_NDMLId','AnnualIncome_DotExID');

INSERT INTO tbl_master_contact VALUES ('EMA0000001','Asha',NULL,'Admin'), ('EMU0000002','Ravi','K','User');
INSERT INTO tbl_master_user (user_loginId, user_type, user_contactId) VALUES ('admin','A','EMA0000001'), ('user','U','EMU0000002');

DELIMITER //
CREATE PROCEDURE Run(statement TEXT)
BEGIN
  SET @statement = statement;
  PREPARE s FROM @statement;
  EXECUTE s;
  DEALLOCATE PREPARE s;
END //

-- SPECIFICCOL: insert the values into those columns.
CREATE PROCEDURE InsertIntoTable(action VARCHAR(50), tablename VARCHAR(200), columns TEXT, vals TEXT)
BEGIN
  CALL Run(CONCAT('insert into ', tablename, ' (', columns, ') values (', vals, ')'));
END //

-- Columns and values are ^-separated, pair by pair; answers the rows that match the condition.
CREATE PROCEDURE UpdateTableWhere(action VARCHAR(50), tablename VARCHAR(200), columns TEXT, vals TEXT, wherecondition TEXT)
BEGIN
  DECLARE assignments TEXT DEFAULT '';
  WHILE columns <> '' DO
    SET assignments = CONCAT(assignments, IF(assignments = '', '', ','), SUBSTRING_INDEX(columns, '^', 1), '=', SUBSTRING_INDEX(vals, '^', 1));
    SET columns = IF(LOCATE('^', columns) > 0, SUBSTRING(columns, LOCATE('^', columns) + 1), '');
    SET vals = IF(LOCATE('^', vals) > 0, SUBSTRING(vals, LOCATE('^', vals) + 1), '');
  END WHILE;
  CALL Run(CONCAT('update ', tablename, ' set ', assignments, ' where ', wherecondition));
  CALL Run(CONCAT('select * from ', tablename, ' where ', wherecondition));
END //

CREATE PROCEDURE DeleteFromTableWhere(action VARCHAR(50), tablename VARCHAR(200), wherecondition TEXT)
BEGIN
  CALL Run(CONCAT('delete from ', tablename, ' where ', wherecondition));
END //

-- Adds each imported row (Column1 the description, Column2..4 the codes) whose description is new to the
-- object's table, storing the codes as the ids of the matching static data rows.
CREATE PROCEDURE CDSL_Mastertables(XML LONGTEXT, Tablename VARCHAR(250), user INT)
BEGIN
  DECLARE i INT DEFAULT 1;
  DECLARE rowCount INT DEFAULT ExtractValue(XML, 'count(/DocumentElement/Table)');
  SELECT m.TableName, m.DescriptionColumn, m.Code1Column, m.Code2Column, m.Code3Column INTO @table, @description, @code1, @code2, @code3
    FROM Import_MasterTables m WHERE m.ObjectName = Tablename;
  WHILE i <= rowCount DO
    SET @value = ExtractValue(XML, CONCAT('/DocumentElement/Table[', i, ']/Column1'));
    SET @statement = CONCAT('select count(*) into @found from ', @table, ' where ', @description, '=?');
    PREPARE s FROM @statement;
    EXECUTE s USING @value;
    IF @found = 0 AND @value <> '' THEN
      IF @code2 IS NULL THEN
        SET @id1 = (SELECT MIN(CdslStaticData_ID) FROM Master_CdslStaticDataCode WHERE CdslStaticData_TypeCode = ExtractValue(XML, CONCAT('/DocumentElement/Table[', i, ']/Column2')));
        SET @statement = CONCAT('insert into ', @table, ' (', @description, ',', @code1, ') values (?,?)');
        PREPARE s FROM @statement;
        EXECUTE s USING @value, @id1;
      ELSE
        SET @id1 = (SELECT MIN(KRAStaticData_ID) FROM Config_KRAStaticData WHERE KRAStaticData_KRAId = 1 AND KRAStaticData_Code = ExtractValue(XML, CONCAT('/DocumentElement/Table[', i, ']/Column2')));
        SET @id2 = (SELECT MIN(KRAStaticData_ID) FROM Config_KRAStaticData WHERE KRAStaticData_KRAId = 2 AND KRAStaticData_Code = ExtractValue(XML, CONCAT('/DocumentElement/Table[', i, ']/Column3')));
        SET @id3 = (SELECT MIN(KRAStaticData_ID) FROM Config_KRAStaticData WHERE KRAStaticData_KRAId = 3 AND KRAStaticData_Code = ExtractValue(XML, CONCAT('/DocumentElement/Table[', i, ']/Column4')));
        SET @statement = CONCAT('insert into ', @table, ' (', @description, ',', @code1, ',', @code2, ',', @code3, ') values (?,?,?,?)');
        PREPARE s FROM @statement;
        EXECUTE s USING @value, @id1, @id2, @id3;
      END IF;
    END IF;
    SET i = i + 1;
  END WHILE;
END //
DELIMITER ;

CREATE USER 'enterprise'@'127.0.0.1' IDENTIFIED BY 'enterprise';
GRANT ALL ON Enterprise.* TO 'enterprise'@'127.0.0.1';
-- The custom query runs under this user, as web.config's DBCustomQueryUser and DBCustomQueryPassword name it; it may only read.
CREATE USER '<db-user>'@'127.0.0.1' IDENTIFIED BY '<db-password>';
GRANT SELECT ON Enterprise.* TO '<db-user>'@'127.0.0.1';
