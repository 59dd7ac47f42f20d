-- Представления платежных документов (PAYMENTS). Таблицы — в 01_schema.sql.

-- Строка платежного документа: остаток = сумма документа за вычетом его расшифровок; explanationbase —
-- невыясненный платеж без даты выяснения (столбец «НВ»).
create view personpaymentview as
select d.id,
       d.discriminator = 'KnownPayment' as knownorunknown,
       t.shortname as type,
       d.number,
       case when d.discriminator = 'KnownPayment' then g.name else ag.name end as typepayment,
       d.kbk,
       case when d.discriminator = 'KnownPayment' then o.code else d.okatocode end as okato,
       d.paymentdate as datepay,
       d.presentationdate as datepresentation,
       d.purpose,
       coalesce(d.moneysum, 0) as moneysum,
       coalesce(d.moneysum, 0) - coalesce(ps.paid, 0) as residue,
       d.note,
       d.discriminator = 'UnknownPayment' and d.knowndate is null as explanationbase,
       d.knowndate,
       coalesce(d.isclosed, false) or (coalesce(ps.cnt, 0) > 0 and coalesce(d.moneysum, 0) <= ps.paid) as isclosed,
       i.code as codeinspectorate,
       d.inspectorate_id,
       d.person_id,
       pv.number as personnumber,
       pv.name as personfullname,
       pv.address
from paymentdocument d
left join (select paymentdocument_id, sum(price) as paid, count(*) as cnt from payment group by paymentdocument_id) ps
       on ps.paymentdocument_id = d.id
left join paymentdocumenttype t on t.id = d.paymentdocumenttype_id
left join paymentgroup g on g.id = d.paymentgroup_id
left join adjustmentpayment a on a.paymentdocument_id = d.id
left join paymentgroup ag on ag.id = a.paymentgroup_id
left join okato o on o.id = d.okato_id
left join inspectorate i on i.id = d.inspectorate_id
left join personview pv on pv.id = d.person_id;

-- Действующие плательщики; version — версия данных о платежах лица (программа берет «2.0.1»),
-- payeridentifier — идентификатор плательщика для ГИС ГМП: ИНН, а без него — цифры документа личности.
create view allpersonview as
select p.id,
       p.number,
       pv.name as fullname,
       p.address,
       p.version,
       coalesce(nullif(trim(p.inn), ''), nullif(regexp_replace(coalesce(p.identitydocument, ''), '\D', '', 'g'), '')) as payeridentifier
from person p
join personview pv on pv.id = p.id
where p.isactive;

-- Задолженность плательщика по госпошлине и по сбору (остатки его документов).
create view personsummuryview as
select person_id as id,
       sum(residue) filter (where typepayment = 'Госпошлина') as governmentdutyresidue,
       sum(residue) filter (where typepayment = 'Сбор') as dutyresidue
from personpaymentview
where person_id is not null
group by person_id;

-- Платное действие: оплачено его расшифровками (sumpayment), остаток — цена за вычетом оплаченного.
create view paidactionview as
select a.id,
       coalesce(a.paidactiontype_id, 0) as paidactiontypeid,
       t.code,
       t.name,
       t.name as paidname,
       t.kbk,
       a.operationdate,
       a.price,
       coalesce(ps.paid, 0) as sumpayment,
       a.price - coalesce(ps.paid, 0) as residue,
       a.grzcar,
       a.markname,
       a.carname,
       concat_ws(' ', ins.surname, ins.firstname, ins.middlename) as operationinspectorfullname,
       coalesce(i.code, 0) as inspectoratecode,
       a.person_id,
       p.number as personnumber
from paidaction a
join person p on p.id = a.person_id
left join paidactiontype t on t.id = a.paidactiontype_id
left join (select paidaction_id, sum(price) as paid from payment group by paidaction_id) ps on ps.paidaction_id = a.id
left join inspector ins on ins.id = a.inspector_id
left join inspectorate i on i.id = a.inspectorate_id;

-- Платежи ГИС ГМП для выбора; person_id — плательщик, к которому платеж уже привязан.
create view gisgmpchargeview as
select g.id,
       g.paymenttypepaymentidentificationdatatypesystemidentifier as systemidentifier,
       g.payeridentifier,
       g.payername,
       g.documentnumber,
       g.paymentdate,
       g.amount,
       g.purpose,
       g.kbk,
       g.oktmo,
       g.person_id
from gisgmppayment g;
