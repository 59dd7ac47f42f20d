-- Начисления и платежные документы плательщиков для экрана «Платежные документы».
insert into paidactiontype (code, name, kbk, price, typeprice, paymentgroup_id) values
('01', 'Регистрация машины', '99910807142011000110', 350, 'Фиксированный', 3),
('10', 'Технический осмотр машины', '99911302992020000130', 400, 'Фиксированный', 2),
('20', 'Административный штраф', '99911601071010000140', 500, 'Изменяемый', 1);

insert into administrationviolationdecision (number, decisiondate, finesum) values ('АП-17', date '2024-03-01', 500);
insert into administrativeviolation (person_id, violationdate, administrationviolationdecision_id)
select p.id, date '2024-02-20', d.id from person p, administrationviolationdecision d where p.number = 1002 and d.number = 'АП-17';

insert into paidaction (paidactiontype_id, person_id, inspectorate_id, inspector_id, administrativeviolation_id, operationdate, price, grzcar, markname, carname)
select t.id, p.id, 1, 1, a.id, x.d, x.price, x.grz, x.mark, x.car
from (values (1001, '01', date '2024-04-02', 350, '52 НО 1234', 'Беларус', 'Трактор МТЗ-82'),
             (1001, '01', date '2024-04-10', 350, '52 НО 1235', 'Кировец', 'Трактор К-700'),
             (1001, '10', date '2024-04-15', 400, '52 НО 1234', 'Беларус', 'Трактор МТЗ-82'),
             (1003, '10', date '2024-05-06', 400, '52 НК 7001', 'Ростсельмаш', 'Комбайн Акрос'),
             (1002, '20', date '2024-03-01', 500, null, null, null)) as x(num, code, d, price, grz, mark, car)
join person p on p.number = x.num
join paidactiontype t on t.code = x.code
left join administrativeviolation a on a.person_id = p.id and x.code = '20';

-- Документ 1001 «1001-1» оплачивает первую регистрацию (остаток 650); «1001-2» закрыт: оплачен осмотр целиком.
insert into paymentdocument (discriminator, number, moneysum, isclosed, presentationdate, paymentdate, purpose, kbk,
                             inspectorate_id, inspector_id, person_id, paymentdocumenttype_id, okato_id, paymentgroup_id)
select 'KnownPayment', x.num, x.sum, false, x.d, x.d, x.purpose, x.kbk, 1, 1, p.id,
       (select id from paymentdocumenttype where shortname = 'ПП'), (select id from okato where code = '22701000'), x.grp
from (values (1001, '1001-1', 1000, date '2024-04-01', 'Госпошлина за регистрацию', '99910807142011000110', 3),
             (1001, '1001-2', 400, date '2024-04-14', 'Сбор за технический осмотр', '99911302992020000130', 2),
             (1003, '1003-1', 800, date '2024-05-05', 'Сбор за технический осмотр', '99911302992020000130', 2)) as x(person, num, sum, d, purpose, kbk, grp)
join person p on p.number = x.person;

insert into paymentdocument (discriminator, number, moneysum, isclosed, presentationdate, paymentdate, purpose, kbk,
                             inspectorate_id, inspector_id, person_id, paymentdocumenttype_id, okatocode)
select 'UnknownPayment', '1002-1', 500, false, date '2024-03-05', date '2024-03-04', 'Оплата по постановлению', null,
       2, 2, p.id, (select id from paymentdocumenttype where shortname = 'КВ'), '22641000'
from person p where p.number = 1002;

insert into payment (paymentdocument_id, paidaction_id, price)
select d.id, a.id, a.price
from paymentdocument d
join paidaction a on a.person_id = d.person_id
join paidactiontype t on t.id = a.paidactiontype_id
where (d.number = '1001-1' and t.code = '01' and a.operationdate = date '2024-04-02')
   or (d.number = '1001-2' and t.code = '10');

-- Бухгалтер управления: правит документы любой инспекции (вход — Inspector = bokker в настройках).
insert into inspector (login, surname, firstname, middlename, isbokker, isactive, rights, inspectorate_id)
values ('bokker', 'Бухгалтерова', 'Ольга', 'Николаевна', true, true, 'IN,GISGMP', 1);
