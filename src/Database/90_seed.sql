-- What the program needs to start and what the code counts on.
insert into region (id, code, name) values (1, 52, 'Образцовская область');

-- Code 0 is the regional office (Current.IsMain, CSV export); code 1 a territorial office.
insert into inspectorate (id, code, name, shortinspectoratename, longprintname, bosspost, bossname,
                          kbkforstatefee, kbkforfee, kbkforadmviolation, region_id) values
(1, 0, 'Управление гостехнадзора Образцовской области', 'Управление гостехнадзора',
    'Управление государственного технического надзора Образцовской области', 'Начальник управления', 'П. П. Петров',
    '99910807142011000110', '99911302992020000130', '99911601071010000140', 1),
(2, 1, 'Инспекция гостехнадзора Первомайского района', 'Инспекция Первомайского района',
    'Инспекция государственного технического надзора Первомайского района Образцовской области', 'Главный инспектор', 'С. С. Сидоров',
    '99910807142011000110', '99911302992020000130', '99911601071010000140', 1);

-- Sign in as "inspector" (App.config, setting Inspector).
insert into inspector (id, login, surname, firstname, middlename, isbokker, isactive, rights, inspectorate_id) values
(1, 'inspector', 'Иванов', 'Иван', 'Иванович', false, true, 'IN,GISGMP', 1),
(2, 'rayon', 'Смирнова', 'Анна', 'Петровна', false, true, 'IN', 2);

insert into paymentgroup (id, name, nameforreport) values
(1, 'Административный штраф', 'Административные штрафы'),
(2, 'Сбор', 'Сборы'),
(3, 'Госпошлина', 'Государственная пошлина');

insert into kbk (code, note, isdefault, paymentgroup_id) values
('99911601071010000140', 'Штраф', true, 1),
('99911302992020000130', 'Сбор', true, 2),
('99910807142011000110', 'Госпошлина', true, 3);

insert into okato (code, note, isactive, isdefault, inspectorate_id) values
('22701000', 'г. Образцовск', true, true, 1),
('22641000', 'Первомайский район', true, true, 2);

insert into paymentdocumenttype (name, shortname, isdefault) values
('Платежное поручение', 'ПП', true),
('Квитанция', 'КВ', false);

insert into bic (code, name, region, country, index, prntbic, adress, type) values
('042202001', 'ОТДЕЛЕНИЕ ОБРАЗЦОВСК', '22', 'RU', '603000', null, 'г. Образцовск, ул. Большая, 1', 0);

-- Payers; version 2.0.1 is the payment data version the payment screens show.
insert into person (discriminator, number, inn, address, identitydocument, isactive, version, surname, firstname, middlename, name) values
('PhysicalPerson', 1001, '526012345678', 'г. Образцовск, ул. Садовая, 5', 'ПАСПОРТ ГРАЖДАНИНА РФ 2204 123456', true, '2.0.1', 'Кузнецов', 'Петр', 'Сергеевич', null),
('PhysicalPerson', 1002, null, 'Первомайский район, с. Луговое, ул. Полевая, 12', 'ВОДИТЕЛЬСКОЕ УДОСТОВЕРЕНИЕ 52 12 345678', true, '2.0.1', 'Орлова', 'Мария', 'Ивановна', null),
('JuridicalPerson', 1003, '5260001234', 'г. Образцовск, пр. Ленина, 40', null, true, '2.0.1', null, null, null, 'ООО «Агротехника»');

select setval(pg_get_serial_sequence('region', 'id'), 1);
select setval(pg_get_serial_sequence('inspectorate', 'id'), 2);
select setval(pg_get_serial_sequence('inspector', 'id'), 2);
select setval(pg_get_serial_sequence('paymentgroup', 'id'), 3);
