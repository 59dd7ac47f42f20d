-- Отчеты по платежам (REPORTS): строки отчетов об оказании услуг и функции отчетов PaymentReportDAO.
-- Периоды сравниваются по дате (без времени), включая обе границы.

-- Строка отчета, в которую попадает операция этого вида (группа, номер строки в группе).
alter table operationtype add column reportgroup int, add column reportrow int;
-- ОКОПФ (организационно-правовая форма) юридического лица.
alter table person add column okopf text;

-- Строки отчетов об оказании услуг. Строка 0 группы — итог группы по строкам с intotal;
-- строки без intotal (1,5) и (3,3) входят только в общий итог, который отчеты считают сами.
create table reportoperationline (
    groupnumber int not null,
    rownumber int not null,
    name text not null,
    intotal boolean not null default true,
    primary key (groupnumber, rownumber)
);
insert into reportoperationline (groupnumber, rownumber, name, intotal) values
(1, 0, 'Регистрация машин, всего', true),
(1, 1, 'Государственная регистрация машин', true),
(1, 2, 'Снятие машин с учета', true),
(1, 3, 'Изменение регистрационных данных', true),
(1, 4, 'Выдача регистрационных знаков', true),
(1, 5, 'Выдача дубликатов документов', false),
(2, 0, 'Технический осмотр, всего', true),
(2, 1, 'Технический осмотр машин', true),
(2, 2, 'Повторный технический осмотр', true),
(3, 0, 'Удостоверения тракториста-машиниста, всего', true),
(3, 1, 'Прием экзаменов', true),
(3, 2, 'Выдача удостоверений', true),
(3, 3, 'Выдача временных разрешений', false);

-- Операции с их строкой отчета и начислениями по группам платежей (1 штраф, 2 сбор, 3 госпошлина).
create view reportoperationcost as
select o.id, o.inspectorate_id, o.person_id, o.operationdate, coalesce(o.price, 0) as price,
       t.id as operationtype_id, t.name as operationname, t.reportgroup, t.reportrow,
       coalesce((select sum(a.price) from paidaction a join paidactiontype pt on pt.id = a.paidactiontype_id
                  where a.operation_id = o.id and pt.paymentgroup_id = 1), 0) as penalty,
       coalesce((select sum(a.price) from paidaction a join paidactiontype pt on pt.id = a.paidactiontype_id
                  where a.operation_id = o.id and pt.paymentgroup_id = 2), 0) as tax,
       coalesce((select sum(a.price) from paidaction a join paidactiontype pt on pt.id = a.paidactiontype_id
                  where a.operation_id = o.id and pt.paymentgroup_id = 3), 0) as gostax
from operation o
join operationtype t on t.id = o.operationtype_id;

-- Услуги инспекции (все инспекции при null) за период по строкам отчета.
create function reportoperationmain(p_inspectorate bigint, p_begin date, p_end date)
returns table (groupnumber int, rownumber int, name text, operationcount int, operationsum numeric,
               penalty numeric, tax numeric, gostax numeric)
language sql stable as $$
    select l.groupnumber, l.rownumber, l.name, count(c.id)::int, coalesce(sum(c.price), 0),
           coalesce(sum(c.penalty), 0), coalesce(sum(c.tax), 0), coalesce(sum(c.gostax), 0)
    from reportoperationline l
    left join (select c.*, r.intotal from reportoperationcost c
               join reportoperationline r on r.groupnumber = c.reportgroup and r.rownumber = c.reportrow
               where (p_inspectorate is null or c.inspectorate_id = p_inspectorate)
                 and c.operationdate::date between p_begin and p_end) c
           on c.reportgroup = l.groupnumber
          and (c.reportrow = l.rownumber or (l.rownumber = 0 and c.reportrow <> 0 and c.intotal))
    group by l.groupnumber, l.rownumber, l.name
    order by l.groupnumber, l.rownumber
$$;

-- Начисления (платные действия) за период по инспекциям и КБК.
create function reportoperationkbk(p_begin date, p_end date)
returns table (code int, paymentgroup bigint, kbk text, kbknote text, price numeric)
language sql stable as $$
    select i.code, pt.paymentgroup_id, pt.kbk,
           (select k.note from kbk k where k.code = pt.kbk order by k.isdefault desc, k.id limit 1),
           sum(a.price)
    from paidaction a
    join paidactiontype pt on pt.id = a.paidactiontype_id
    join inspectorate i on i.id = a.inspectorate_id
    where a.operationdate::date between p_begin and p_end and pt.kbk is not null
    group by i.code, pt.paymentgroup_id, pt.kbk
$$;

-- Деньги плательщиков: известные документы с даты платежа, невыясненные — с даты выяснения
-- (КБК, ОКТМО и группа — из регулировки, если она есть).
create view reportmoneydocument as
select d.id, d.inspectorate_id, d.person_id, d.number, coalesce(d.moneysum, 0) as moneysum,
       case when d.discriminator = 'KnownPayment' then d.paymentdate else d.knowndate end as moneydate,
       coalesce(a.kbkadjustment, d.kbk) as kbk,
       coalesce(a.paymentgroup_id, d.paymentgroup_id) as paymentgroup_id,
       d.discriminator = 'UnknownPayment' as corrected
from paymentdocument d
left join adjustmentpayment a on a.paymentdocument_id = d.id
where d.discriminator = 'KnownPayment' or d.knowndate is not null;

-- Невыясненные платежи: суммы на начало периода, поступившие и выясненные за период, на конец.
create view reportuncertaindocument as
select d.id, d.inspectorate_id, d.person_id, d.paymentdocumenttype_id, d.number, d.paymentdate, d.knowndate,
       d.purpose, coalesce(d.moneysum, 0) as moneysum
from paymentdocument d
where d.discriminator = 'UnknownPayment';

create function reportpaymentnv(p_inspectorate bigint, p_begin date, p_end date)
returns table (rowtype int, personname text, shortname text, number text, paymentdate timestamp,
               beforeuncertainsum numeric, perioduncertainsum numeric, periodcorrectedsum numeric,
               knowndate timestamp, paymentdescription text, afteruncertainsum numeric)
language sql stable as $$
    with r as (
        select pv.name as personname, t.shortname, u.number, u.paymentdate, u.knowndate, u.purpose,
               case when u.paymentdate::date < p_begin then u.moneysum else 0 end as b,
               case when u.paymentdate::date >= p_begin then u.moneysum else 0 end as p,
               case when u.knowndate::date between p_begin and p_end then u.moneysum else 0 end as c,
               case when u.knowndate is null or u.knowndate::date > p_end then u.moneysum else 0 end as a
        from reportuncertaindocument u
        left join personview pv on pv.id = u.person_id
        left join paymentdocumenttype t on t.id = u.paymentdocumenttype_id
        where u.inspectorate_id = p_inspectorate and u.paymentdate::date <= p_end
          and (u.knowndate is null or u.knowndate::date >= p_begin))
    select * from (
        select 0, personname, shortname, number, paymentdate, b, p, c, knowndate, purpose, a from r
        union all
        select 1, 'Итого', null, null, null, coalesce(sum(b), 0), coalesce(sum(p), 0), coalesce(sum(c), 0),
               null, null, coalesce(sum(a), 0) from r) x
    order by 1, 5, 4
$$;

create function reportpaymentnvu(p_begin date, p_end date)
returns table (inspectoratecode int, inspectoratename text, beforeuncertainsum numeric,
               perioduncertainsum numeric, periodcorrectedsum numeric, afteruncertainsum numeric)
language sql stable as $$
    select i.code, i.name,
           coalesce(sum(u.moneysum) filter (where u.paymentdate::date < p_begin), 0),
           coalesce(sum(u.moneysum) filter (where u.paymentdate::date >= p_begin), 0),
           coalesce(sum(u.moneysum) filter (where u.knowndate::date between p_begin and p_end), 0),
           coalesce(sum(u.moneysum) filter (where u.knowndate is null or u.knowndate::date > p_end), 0)
    from inspectorate i
    left join reportuncertaindocument u on u.inspectorate_id = i.id and u.paymentdate::date <= p_end
          and (u.knowndate is null or u.knowndate::date >= p_begin)
    group by i.id, i.code, i.name
    order by i.code
$$;

-- Поступления по КБК: с начала года до периода, за период (выясненные отдельно), зачтено в оплату
-- платных действий за период, итог с начала года на конец периода.
create function reportpaymentsd(p_inspectorate bigint, p_begin date, p_end date)
returns table (code text, beforepaymentsum numeric, periodpaymentsum numeric, periodcorrectpaymentsum numeric,
               periodactionsum numeric, afterpaymentsum numeric)
language sql stable as $$
    with m as (
        select kbk, moneydate::date as dt, moneysum, corrected from reportmoneydocument
        where (p_inspectorate is null or inspectorate_id = p_inspectorate)
          and moneydate::date between date_trunc('year', p_begin)::date and p_end),
    u as (
        select pt.kbk, sum(p.price) as used from payment p
        join paidaction a on a.id = p.paidaction_id
        join paidactiontype pt on pt.id = a.paidactiontype_id
        join paymentdocument d on d.id = p.paymentdocument_id
        where (p_inspectorate is null or d.inspectorate_id = p_inspectorate)
          and a.operationdate::date between p_begin and p_end
        group by pt.kbk),
    k as (select kbk from m union select kbk from u)
    select k.kbk,
           coalesce((select sum(moneysum) from m where m.kbk = k.kbk and dt < p_begin), 0),
           coalesce((select sum(moneysum) from m where m.kbk = k.kbk and dt >= p_begin and not corrected), 0),
           coalesce((select sum(moneysum) from m where m.kbk = k.kbk and dt >= p_begin and corrected), 0),
           coalesce((select used from u where u.kbk = k.kbk), 0),
           coalesce((select sum(moneysum) from m where m.kbk = k.kbk), 0)
    from k where k.kbk is not null
    order by 1
$$;

-- Плательщики: остаток денег на начало, поступило за период, зачтено в оплату платных действий за
-- период, остаток на конец (группа платежей null — все группы).
create function reportpaymentpayer(p_inspectorate bigint, p_begin date, p_end date, p_group bigint)
returns table (inspectoratecode int, personname text, inn text, beforepaymentsum numeric,
               periodpaymentsum numeric, periodactionsum numeric, afterpaymentsum numeric, kbk text)
language sql stable as $$
    with m as (
        select * from reportmoneydocument
        where (p_inspectorate is null or inspectorate_id = p_inspectorate)
          and (p_group is null or paymentgroup_id = p_group) and moneydate::date <= p_end and person_id is not null),
    u as (
        select m.inspectorate_id, m.person_id, a.operationdate::date as dt, p.price
        from payment p join m on m.id = p.paymentdocument_id join paidaction a on a.id = p.paidaction_id),
    r as (
        select m.inspectorate_id, m.person_id,
               coalesce(sum(m.moneysum) filter (where m.moneydate::date < p_begin), 0)
                 - coalesce((select sum(u.price) from u where u.inspectorate_id = m.inspectorate_id
                             and u.person_id = m.person_id and u.dt < p_begin), 0) as b,
               coalesce(sum(m.moneysum) filter (where m.moneydate::date >= p_begin), 0) as p,
               coalesce((select sum(u.price) from u where u.inspectorate_id = m.inspectorate_id
                         and u.person_id = m.person_id and u.dt between p_begin and p_end), 0) as a,
               string_agg(distinct m.kbk, ', ') as kbk
        from m group by m.inspectorate_id, m.person_id)
    select i.code, pv.name, ps.inn, r.b, r.p, r.a, r.b + r.p - r.a, r.kbk
    from r
    join inspectorate i on i.id = r.inspectorate_id
    join personview pv on pv.id = r.person_id
    join person ps on ps.id = r.person_id
    where r.b <> 0 or r.p <> 0 or r.a <> 0
    order by i.code, pv.name
$$;

-- Операции плательщиков (все, физических лиц — 1, юридических — 2) по видам и КБК начислений,
-- оплачено — расшифровками платежных документов.
create function reportoperationbyperson(p_inspectorate bigint, p_begin date, p_end date, p_persontype int)
returns table (inspectoratecode int, personnumber bigint, personname text, personinn text, operationtype_id bigint,
               operationname text, paidkbk text, operationdate timestamp, operationcount int, paidsum numeric)
language sql stable as $$
    select i.code, ps.number, pv.name, ps.inn, t.id, t.name, pt.kbk, o.operationdate::date,
           count(distinct o.id)::int, coalesce(sum(p.price), 0)
    from operation o
    join operationtype t on t.id = o.operationtype_id
    join inspectorate i on i.id = o.inspectorate_id
    join person ps on ps.id = o.person_id
    join personview pv on pv.id = o.person_id
    left join paidaction a on a.operation_id = o.id
    left join paidactiontype pt on pt.id = a.paidactiontype_id
    left join payment p on p.paidaction_id = a.id
    where (p_inspectorate is null or o.inspectorate_id = p_inspectorate)
      and o.operationdate::date between p_begin and p_end
      and (coalesce(p_persontype, 0) = 0 or ps.discriminator = case p_persontype when 1 then 'PhysicalPerson' else 'JuridicalPerson' end)
    group by i.code, ps.number, pv.name, ps.inn, t.id, t.name, pt.kbk, o.operationdate::date
    order by i.code, ps.number, t.id, pt.kbk, o.operationdate::date
$$;

-- Коды ОКТМО инспекции через запятую.
create view reportinspectorateoktmo as
select inspectorate_id, string_agg(code, ', ' order by isdefault desc, code) as oktmo
from okato where isactive group by inspectorate_id;

-- Начислено юридическим лицам по формам собственности: операции и платные действия.
create function reportoperationregionokopf(p_inspectorate bigint, p_begin date, p_end date)
returns table (name text, inn text, okopf text, operationname text, operationdate timestamp,
               operationsum numeric, kbk text, oktmo text)
language sql stable as $$
    select pv.name, ps.inn, ps.okopf, t.name, o.operationdate, coalesce(o.price, 0),
           (select string_agg(distinct pt.kbk, ', ') from paidaction a join paidactiontype pt on pt.id = a.paidactiontype_id
             where a.operation_id = o.id),
           io.oktmo
    from operation o
    join person ps on ps.id = o.person_id and ps.discriminator = 'JuridicalPerson'
    join personview pv on pv.id = ps.id
    left join operationtype t on t.id = o.operationtype_id
    left join reportinspectorateoktmo io on io.inspectorate_id = o.inspectorate_id
    where (p_inspectorate is null or o.inspectorate_id = p_inspectorate)
      and o.operationdate::date between p_begin and p_end
    order by ps.okopf, pv.name, o.operationdate, o.id
$$;

create function reportaccrualregionokopf(p_inspectorate bigint, p_begin date, p_end date)
returns table (name text, inn text, okopf text, accrualname text, accrualdate timestamp,
               accrualsum numeric, kbk text, oktmo text)
language sql stable as $$
    select pv.name, ps.inn, ps.okopf, pt.name, a.operationdate, a.price, pt.kbk, io.oktmo
    from paidaction a
    join person ps on ps.id = a.person_id and ps.discriminator = 'JuridicalPerson'
    join personview pv on pv.id = ps.id
    left join paidactiontype pt on pt.id = a.paidactiontype_id
    left join reportinspectorateoktmo io on io.inspectorate_id = a.inspectorate_id
    where (p_inspectorate is null or a.inspectorate_id = p_inspectorate)
      and a.operationdate::date between p_begin and p_end
    order by ps.okopf, pv.name, a.operationdate, a.id
$$;

-- Показатели за год по кварталам по территориальным отделам (код не 0): 20.1 — число операций,
-- 20.2 — число обслуженных плательщиков, 20.3 — начислено за операции, 20.4 — поступило денег,
-- 20.5 — число поступивших платежных документов.
create function reportder(p_year int)
returns table (kind int, shortprintname text, q1 numeric, q2 numeric, q3 numeric, q4 numeric)
language sql stable as $$
    with o as (select inspectorate_id, person_id, coalesce(price, 0) as price, extract(quarter from operationdate)::int as q
               from operation where extract(year from operationdate) = p_year),
    m as (select inspectorate_id, moneysum, extract(quarter from moneydate)::int as q
          from reportmoneydocument where extract(year from moneydate) = p_year),
    v as (select inspectorate_id, 1 as kind, q, count(*)::numeric as v from o group by 1, 3
          union all select inspectorate_id, 2, q, count(distinct person_id) from o group by 1, 3
          union all select inspectorate_id, 3, q, sum(price) from o group by 1, 3
          union all select inspectorate_id, 4, q, sum(moneysum) from m group by 1, 3
          union all select inspectorate_id, 5, q, count(*) from m group by 1, 3)
    select k.kind, coalesce(i.shortinspectoratename, i.name),
           coalesce(sum(v.v) filter (where v.q = 1), 0), coalesce(sum(v.v) filter (where v.q = 2), 0),
           coalesce(sum(v.v) filter (where v.q = 3), 0), coalesce(sum(v.v) filter (where v.q = 4), 0)
    from inspectorate i
    cross join generate_series(1, 5) k(kind)
    left join v on v.inspectorate_id = i.id and v.kind = k.kind
    where i.code <> 0
    group by k.kind, i.id
    order by k.kind, i.code, i.id
$$;

-- Журнал поступивших спецсборов (группа 2) и госпошлины (группа 3): известные платежные документы.
create function reportpaymentduties(p_inspectorate bigint, p_begin date, p_end date, p_okato text)
returns table (personfullname text, operationtypename text, sborsum numeric, poshlinasum numeric,
               datepresentation timestamp, datepay timestamp, docnumber text, paycount int, village text, okato text)
language sql stable as $$
    select pv.name,
           (select string_agg(distinct pt.name, ', ') from payment p join paidaction a on a.id = p.paidaction_id
              join paidactiontype pt on pt.id = a.paidactiontype_id where p.paymentdocument_id = d.id),
           case when d.paymentgroup_id = 2 then coalesce(d.moneysum, 0) else 0 end,
           case when d.paymentgroup_id = 3 then coalesce(d.moneysum, 0) else 0 end,
           d.presentationdate, d.paymentdate, d.number,
           (select count(*) from payment p where p.paymentdocument_id = d.id)::int,
           pv.address, o.code
    from paymentdocument d
    left join personview pv on pv.id = d.person_id
    left join okato o on o.id = d.okato_id
    where d.discriminator = 'KnownPayment' and d.paymentgroup_id in (2, 3)
      and (p_inspectorate is null or d.inspectorate_id = p_inspectorate)
      and (p_begin is null or d.paymentdate::date >= p_begin)
      and (p_end is null or d.paymentdate::date <= p_end)
      and (p_okato is null or o.code = p_okato)
    order by d.paymentdate, d.id
$$;

-- Сводный отчет: число действующих инспекторов отдела и дел об административных правонарушениях
-- с начислениями отдела за период.
create function reportconsolidatedcounts(p_inspectorate bigint, p_begin date, p_end date)
returns table (inspectorcount int, admviolationcount int)
language sql stable as $$
    select (select count(*) from inspector where inspectorate_id = p_inspectorate and isactive)::int,
           (select count(distinct a.administrativeviolation_id) from paidaction a
             where a.inspectorate_id = p_inspectorate and a.administrativeviolation_id is not null
               and a.operationdate::date between p_begin and p_end)::int
$$;
