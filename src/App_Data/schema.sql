create table BSC_HOSPITAL (HPT_HOSPITALID varchar(10), HPT_HOSPITALNAME varchar(50));
create table BSC_WORD (WD_TYPE varchar(10), WD_CODE varchar(10), WD_NAME varchar(50));
create table BSC_SURGERY (SGY_HOSPITALID varchar(10), SGY_SURGERYID varchar(10), SGY_SURGERYNAME varchar(50));
create table Doctor (Doctor_ID varchar(10), Doctor_Name varchar(50));
create table Patient (HOSPITAL_ID varchar(10), PATIENT_ID varchar(10), PATIENT_NAME varchar(50), GENDER varchar(10));
create table Seek_Medical_Advice_Record (Hospital_ID varchar(10), Patient_ID varchar(10), Trans_ID varchar(20), Doctor_ID varchar(10),
  SM_SURGERYID varchar(10), Date_of_Admission datetime, Date_of_Discharge datetime);
create table BSC_COLUMNPROPERTY (CP_SURGERYID varchar(10), CP_TABLENAME varchar(50), CP_COLUMNNAME varchar(50), CP_COLUMNISREF bit, CP_COLUMNREFCODE varchar(10));
