-- Sample data: hospital H01 (the signed-in one) and H02; both have a surgery S01.
insert into BSC_HOSPITAL values ('H01', 'North Hospital'), ('H02', 'South Hospital');
insert into BSC_WORD values ('PG', 'F', 'Female'), ('PG', 'M', 'Male'), ('CL', '1', 'Low care'), ('CL', '2', 'High care');
insert into BSC_SURGERY values ('H01', 'S01', 'Cardiology'), ('H01', 'S02', 'Orthopedics'), ('H02', 'S03', 'Cardiology'),
  ('H02', 'S01', 'Neurology');
insert into Doctor values ('D01', 'Dr. Lee'), ('D02', 'Dr. Chang'), ('D03', 'Dr. Kao');
insert into Patient values ('H01', 'P001', 'Chen Mei', 'F'), ('H01', 'P002', 'Lin Wei', 'M'), ('H01', 'P003', 'Wang Fang', 'F'),
  ('H01', 'P004', 'Huang Jie', 'M'), ('H02', 'P001', 'Zhang Hua', 'M'), ('H02', 'P005', 'Wu Ling', 'F');
insert into Seek_Medical_Advice_Record values
  ('H01', 'P002', 'T002', 'D02', 'S01', '2026-02-01', '2026-02-03'),
  ('H01', 'P001', 'T001', 'D01', 'S01', '2026-01-05 09:30', '2026-01-10'),
  ('H01', 'P003', 'T003', 'D01', 'S01', '2026-03-12', '2026-03-20'),
  ('H01', 'P004', 'T004', 'D02', 'S02', '2026-04-02', '2026-04-06'),
  ('H02', 'P001', 'T005', 'D03', 'S03', '2026-05-01', '2026-05-04'),
  ('H02', 'P005', 'T006', 'D03', 'S03', '2026-06-01', '2026-06-09'),
  ('H02', 'P005', 'T007', 'D03', 'S01', '2026-07-01', '2026-07-02');
insert into BSC_COLUMNPROPERTY values ('S01', 'SGY_Nursing_Encounter', 'Nurse_Name', 0, null),
  ('S01', 'SGY_Nursing_Encounter', 'Care_Level', 1, 'CL');
create table SGY_Nursing_Encounter (TRANS_ID varchar(20), Nurse_Name varchar(50), Care_Level varchar(10));
insert into SGY_Nursing_Encounter values ('T001', 'Amy', '1'), ('T002', 'Betty', '2'), ('T003', 'Cindy', '1');
