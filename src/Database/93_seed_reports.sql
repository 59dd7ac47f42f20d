-- Виды операций со строками отчетов об оказании услуг и операции, по которым начислены платные
-- действия 91_seed_payment.sql (отчеты об услугах, ДЭР, по формам собственности, по плательщикам).
insert into operationtype (code, name, reportgroup, reportrow) values
('01', 'Государственная регистрация машины', 1, 1),
('02', 'Снятие машины с учета', 1, 2),
('05', 'Выдача дубликата свидетельства о регистрации', 1, 5),
('10', 'Технический осмотр машины', 2, 1),
('11', 'Повторный технический осмотр', 2, 2),
('30', 'Прием экзамена на право управления', 3, 1),
('31', 'Выдача удостоверения тракториста-машиниста', 3, 2),
('33', 'Выдача временного разрешения', 3, 3);

update person set okopf = '12300 Общества с ограниченной ответственностью' where number = 1003;

insert into operation (operationtype_id, person_id, inspectorate_id, inspector_id, operationdate, price)
select (select id from operationtype where code = t.code), a.person_id, a.inspectorate_id, a.inspector_id, a.operationdate, a.price
from paidaction a
join paidactiontype t on t.id = a.paidactiontype_id
where a.administrativeviolation_id is null
order by a.id;

update paidaction a set operation_id = o.id
from operation o
where a.administrativeviolation_id is null and o.person_id = a.person_id
  and o.operationdate = a.operationdate and o.price = a.price;

-- Операции территориального отдела (код 1): удостоверения, дубликат, регистрация; госпошлина за удостоверение.
insert into operation (operationtype_id, person_id, inspectorate_id, inspector_id, operationdate, price)
select (select id from operationtype where code = x.code), p.id, 2, 2, x.d, x.price
from (values ('30', 1002, date '2024-02-12', 0), ('31', 1002, date '2024-02-19', 500), ('33', 1002, date '2024-05-20', 200),
             ('01', 1003, date '2024-06-03', 350), ('05', 1003, date '2024-07-08', 150)) as x(code, num, d, price)
join person p on p.number = x.num;

insert into paidactiontype (code, name, kbk, price, typeprice, paymentgroup_id) values
('31', 'Выдача удостоверения тракториста-машиниста', '99910807142011000110', 500, 'Фиксированный', 3);

insert into paidaction (paidactiontype_id, person_id, inspectorate_id, inspector_id, operation_id, operationdate, price)
select (select id from paidactiontype where code = t.code), o.person_id, 2, 2, o.id, o.operationdate, o.price
from operation o join operationtype t on t.id = o.operationtype_id
where o.inspectorate_id = 2 and t.code in ('31', '01');

-- Платежное поручение отдела (код 1) на госпошлину за удостоверение, зачтенное в ее оплату.
insert into paymentdocument (discriminator, number, moneysum, isclosed, presentationdate, paymentdate, purpose, kbk,
                             inspectorate_id, inspector_id, person_id, paymentdocumenttype_id, okato_id, paymentgroup_id)
select 'KnownPayment', '1002-2', 500, false, date '2024-02-16', date '2024-02-15', 'Госпошлина за удостоверение', '99910807142011000110',
       2, 2, p.id, (select id from paymentdocumenttype where shortname = 'ПП'), (select id from okato where code = '22641000'), 3
from person p where p.number = 1002;

insert into payment (paymentdocument_id, paidaction_id, price)
select d.id, a.id, a.price
from paymentdocument d
join paidaction a on a.person_id = d.person_id and a.inspectorate_id = 2 and a.operationdate = date '2024-02-19'
where d.number = '1002-2';
