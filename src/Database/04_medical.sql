-- Медицинские реестры оплаты (MEDICAL, PaymentReportManager.MedicalReports.cs): справочники НСИ, реестры, шаблоны отчетов.

-- Справочники НСИ (DictionaryManager, NsiTables): элемент ищется по code.
create table district (id bigserial primary key, code text not null unique, name text not null);
create table doctor (id bigserial primary key, code text not null unique, inn text not null unique, name text not null);
create table documenttype (id bigserial primary key, code text not null unique, name text not null);
create table tf_okato (id bigserial primary key, code text not null unique, name text not null, shortname text);
create table okpo (
    id bigserial primary key,
    code text not null unique,
    fullname text not null,
    shortname text,
    postcode text,
    address text,
    country text,
    subject text,
    phone text
);

-- Застрахованные (класс Core.Data.Domain.NSI.Person); document_type_id — код documenttype.
create table nsiperson (
    id bigserial primary key,
    last_name text not null,
    first_name text,
    middle_name text,
    document_type_id int not null,
    document_number text
);

create table vidpayment (id bigserial primary key, code text not null, name text not null);
create table paymentstatement (id bigserial primary key, medcardnumber text);
create table paymentservicecondition (id bigserial primary key, name text not null);

create table paymentmedcase (
    id bigserial primary key,
    dateend timestamp,
    casenumber text,
    patientlastname text,
    patientfirstname text,
    patientmiddlename text,
    paymentservicecondition_id bigint references paymentservicecondition
);

-- payerstatus '1' — физическое лицо.
create table paymentinform (
    id bigserial primary key,
    payerstatus text,
    lastname text,
    firstname text,
    middlename text,
    payerorg text,
    documentnumber text,
    agreement text,
    payerperson_id bigint references nsiperson
);

create table paymentdetail (
    id bigserial primary key,
    territorycode text,
    doctorinn text,
    serdocnumfizform text,
    serdocnumberform text,
    personpassport text,
    personserdoc text,
    medical_first timestamp,
    medical_last timestamp,
    zglv text,
    paymentinform_id bigint references paymentinform,
    paymentstatement_id bigint references paymentstatement,
    paymentmedcase_id bigint references paymentmedcase,
    person_id bigint references nsiperson
);

create table paymentrefuse (
    id bigserial primary key,
    statement1 text,
    statement2 text,
    statement3 text,
    statement4 text,
    statement5 text,
    paymentdetail_id bigint references paymentdetail
);

create table paymentrank (id bigserial primary key, doctorinn text);

-- Число осмотров района по месяцам (x2013_1 — январь 2013 г.).
create table checkupdiagramviewconsolidatedreport (
    id bigserial primary key,
    year int,
    district_code text,
    x2013_1 int, x2013_2 int, x2013_3 int, x2013_4 int, x2013_5 int, x2013_6 int,
    x2013_7 int, x2013_8 int, x2013_9 int, x2013_10 int, x2013_11 int,
    x2014_2 int, x2014_3 int, x2014_4 int, x2014_5 int, x2014_6 int, x2014_7 int, x2014_8 int
);

-- Шаблоны отчетов (ReportBll.GetReportTemplate): поля {Имя} заполняет ReportHelper.
create table repertory (id bigserial primary key, code text not null unique, data text not null);

insert into district (code, name) values ('01', 'Первомайский район'), ('02', 'Заречный район');
insert into doctor (code, inn, name) values
('101', '526000000101', 'Соколова Елена Викторовна'),
('102', '526000000102', 'Морозов Андрей Павлович');
-- id — вид документа в отчетах (1 — паспорт, 2 — свидетельство о рождении), code — код вида (F011).
insert into documenttype (id, code, name) values
(1, '14', 'Паспорт гражданина РФ'),
(2, '3', 'Свидетельство о рождении'),
(3, '9', 'Паспорт иностранного гражданина');
select setval(pg_get_serial_sequence('documenttype', 'id'), 3);
insert into tf_okato (code, name, shortname) values
('52', 'Территориальный фонд ОМС Образцовской области', 'Образцовской области'),
('45', 'Территориальный фонд ОМС г. Москвы', 'г. Москвы');
insert into okpo (code, fullname, shortname, postcode, address, country, subject, phone) values
('1', 'ГБУЗ "Городская поликлиника № 1"', 'Поликлиника № 1', '603000', 'г. Образцовск, ул. Ленина, д. 1', 'Россия', 'Образцовская область', '(831) 200-00-01'),
('2', 'Территориальный фонд ОМС Образцовской области', 'ТФОМС Образцовской области', '603001', 'г. Образцовск, ул. Советская, д. 5', 'Россия', 'Образцовская область', '(831) 200-00-02');

insert into nsiperson (id, last_name, first_name, middle_name, document_type_id, document_number) values
(1, 'Иванов', 'Иван', 'Петрович', 14, '4509 123456'),
(2, 'Петрова', 'Анна', 'Сергеевна', 3, 'IV-МЮ 654321'),
(3, 'Сидоров', 'Олег', 'Ильич', 9, '75 1234567');
select setval(pg_get_serial_sequence('nsiperson', 'id'), 3);

insert into vidpayment (code, name) values ('1', 'Оплата по договору'), ('2', 'Оплата из средств ОМС'), ('3', 'Отказ в оплате');
insert into paymentstatement (id, medcardnumber) values (1, 'МК-1001');
select setval(pg_get_serial_sequence('paymentstatement', 'id'), 1);
insert into paymentservicecondition (id, name) values (1, 'Стационар'), (2, 'Дневной стационар'), (3, 'Скорая помощь');
select setval(pg_get_serial_sequence('paymentservicecondition', 'id'), 3);
insert into paymentmedcase (id, dateend, casenumber, patientlastname, patientfirstname, patientmiddlename, paymentservicecondition_id) values
(1, '2024-03-15 10:30', 'С-0001', 'Иванов', 'Иван', 'Петрович', 1),
(2, '2024-03-20 08:05', 'С-0002', 'Петрова', 'Анна', 'Сергеевна', 3),
(3, '2024-03-22 16:00', 'С-0003', 'Сидоров', 'Олег', 'Ильич', 2);
select setval(pg_get_serial_sequence('paymentmedcase', 'id'), 3);
insert into paymentinform (id, payerstatus, lastname, firstname, middlename, payerorg, documentnumber, agreement, payerperson_id) values
(1, '1', 'Иванов', 'Иван', 'Петрович', null, 'ДОГ-2024-000123', '123/24', 1),
(2, '2', null, null, null, 'ООО "Ромашка", ИНН 5260000001', 'ПП-2024-000456', '', null);
select setval(pg_get_serial_sequence('paymentinform', 'id'), 2);
insert into paymentdetail (id, territorycode, doctorinn, serdocnumfizform, serdocnumberform, personpassport, personserdoc,
                           medical_first, medical_last, zglv, paymentinform_id, paymentstatement_id, paymentmedcase_id, person_id) values
(1, '52', '526000000101', '4509', '123456', '4509 123456', '123456', '2024-03-01', '2024-03-15', 'Реестр № 15 от 31.03.2024 ', 1, 1, 1, 1),
(2, '52', '526000000102', 'IV-МЮ', '654321', '', 'IV-МЮ 654321', '2024-03-20', '2024-03-20', 'Реестр № 15 от 31.03.2024 ', 2, null, 2, 2),
(3, '45', '526000000101', '75', '1234567', '', '75 1234567', '2024-03-18', '2024-03-22', 'Реестр № 16 от 31.03.2024 ', 2, null, 3, 3);
select setval(pg_get_serial_sequence('paymentdetail', 'id'), 3);
insert into paymentrefuse (statement1, statement2, statement3, statement4, statement5, paymentdetail_id) values
('Нет согласия пациента', '', 'Счет оформлен с ошибками', '', '', 1);
insert into paymentrank (doctorinn) values ('526000000102');

insert into checkupdiagramviewconsolidatedreport (year, district_code, x2013_1, x2013_2, x2013_3, x2013_4, x2013_5, x2013_6,
    x2013_7, x2013_8, x2013_9, x2013_10, x2013_11, x2014_2, x2014_3, x2014_4, x2014_5, x2014_6, x2014_7, x2014_8) values
(2014, '01', 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 32, 33, 34, 35, 36, 37, 38);

insert into repertory (code, data) values
('ConsolidatedReport_CheckupDiagram', E'{Title}\nГод: {Year}\nРайон: {DistrictName}\n'
    || E'Осмотры 2013 г. (январь–ноябрь): {X2013_1} {X2013_2} {X2013_3} {X2013_4} {X2013_5} {X2013_6} {X2013_7} {X2013_8} {X2013_9} {X2013_10} {X2013_11}\n'
    || E'Осмотры 2014 г. (февраль–август): {X2014_2} {X2014_3} {X2014_4} {X2014_5} {X2014_6} {X2014_7} {X2014_8}\n'),
('FundReportDetail', E'{Title}\n{RegionName} (код территории {RegionCode})\nФонд: {Fund}\nДата печати: {PrintDate}\nСтроки реестра:\n{Rows}\n'),
('PolyclinicReportDetail', E'{Title}\nМедицинская организация: {MedicalInstitution}\nАдрес: {Address}\nПериод: {Period}\n'
    || E'Пациент: {Patient}\nДокумент: {Document}\nСлучай: {CaseNumber}\n'),
('ScorerReportDetail', E'{Title}\nФорма N 034/у: {FORM_N_034_U}, тип пациента {FORM_TYPE_PATIENT}\nСлучай: {SerdocNumSado}\n'
    || E'Пациент: {Patient}\nСтраховая медицинская организация:{MedInsurance}, тел.:{Telephone}\nПлательщик: {MedicalInstitution}\n'
    || E'Врач: {Doctor}\n{Payee}\nСведения:{Statement}\n');
