-- Tables of the entities (table = class, column = property, both unquoted) and the plain views.
-- Class hierarchies share one table with a discriminator column holding the class name.

create table region (
    id bigserial primary key,
    code smallint not null unique,
    name text not null
);

create table inspectorate (
    id bigserial primary key,
    code int not null,
    name text not null,
    shortinspectoratename text,
    longprintname text,
    bosspost text,
    bossname text,
    kbkforstatefee text,
    kbkforfee text,
    kbkforadmviolation text,
    region_id bigint not null references region
);

create table inspector (
    id bigserial primary key,
    login text not null unique,
    surname text not null,
    firstname text,
    middlename text,
    isbokker boolean not null default false,
    isactive boolean not null default true,
    rights text,
    inspectorate_id bigint not null references inspectorate
);

create table paymentgroup (
    id bigserial primary key,
    name text not null,
    nameforreport text
);

create table kbk (
    id bigserial primary key,
    code text not null,
    note text,
    isdefault boolean not null default false,
    paymentgroup_id bigint references paymentgroup
);

create table okato (
    id bigserial primary key,
    code text not null,
    note text,
    isactive boolean not null default true,
    isdefault boolean not null default false,
    inspectorate_id bigint references inspectorate
);

create table paidactiontype (
    id bigserial primary key,
    code text not null,
    alternativecode text,
    name text not null,
    kbk text,
    price numeric(18,2),
    typeprice text,
    paymentgroup_id bigint references paymentgroup
);

create table paymentdocumenttype (
    id bigserial primary key,
    name text not null,
    shortname text not null,
    isdefault boolean not null default false
);

create table bic (
    id bigserial primary key,
    code text not null,
    name text not null,
    region text,
    country text,
    index text,
    prntbic text,
    adress text,
    type int not null default 0
);
create index bic_code on bic (code);

-- PhysicalPerson (surname, firstname, middlename) and JuridicalPerson (name).
create table person (
    id bigserial primary key,
    discriminator text not null,
    number bigint not null unique,
    inn text,
    address text,
    identitydocument text,
    isactive boolean not null default true,
    version text,
    surname text,
    firstname text,
    middlename text,
    name text
);

create table operationtype (
    id bigserial primary key,
    code text,
    name text not null
);

create table operation (
    id bigserial primary key,
    operationtype_id bigint references operationtype,
    person_id bigint not null references person,
    inspectorate_id bigint references inspectorate,
    inspector_id bigint references inspector,
    operationdate timestamp,
    price numeric(18,2)
);

create table claimcheck (
    id bigserial primary key,
    paymentnumber bigint,
    uniquenumberkv text,
    operationdate timestamp,
    bankname text,
    correspacc text,
    bik text,
    accauntrecipient text,
    inn text,
    kpp text,
    rayonnumber text,
    pobank text,
    personname text,
    personadres text,
    personpassportnumber text,
    personuin text,
    chargeuin text,
    persacc text,
    kbk text,
    oktmo text,
    paymentgroup text,
    summa numeric(18,2),
    dateofpayment timestamp,
    contractdate timestamp,
    contractnumber text,
    inspector_id bigint references inspector
);

create table qrcodecategory (
    id bigserial primary key,
    name text not null,
    kbk text,
    operationtypename text,
    price numeric(18,2)
);

create table qrcode (
    id bigserial primary key,
    code text,
    ispp boolean not null default false,
    createdate timestamp not null default now(),
    inspector_id bigint references inspector
);

create table administrationviolationdecision (
    id bigserial primary key,
    number text,
    decisiondate timestamp,
    finesum numeric(18,2)
);

create table administrativeviolation (
    id bigserial primary key,
    person_id bigint not null references person,
    violationdate timestamp,
    administrationviolationdecision_id bigint references administrationviolationdecision
);

create table paidaction (
    id bigserial primary key,
    paidactiontype_id bigint references paidactiontype,
    person_id bigint not null references person,
    inspectorate_id bigint references inspectorate,
    inspector_id bigint references inspector,
    operation_id bigint references operation on delete set null,
    administrativeviolation_id bigint references administrativeviolation on delete cascade,
    operationdate timestamp,
    price numeric(18,2) not null default 0,
    grzcar text,
    markname text,
    carname text
);

-- KnownPayment (okato_id, paymentgroup_id) and UnknownPayment (okatocode, knowndate).
create table paymentdocument (
    id bigserial primary key,
    discriminator text not null,
    number text,
    moneysum numeric(18,2),
    isclosed boolean,
    presentationdate timestamp,
    paymentdate timestamp,
    purpose text,
    note text,
    bankpayment text,
    gisgmppaymentid text,
    kbk text,
    inspectorate_id bigint not null references inspectorate,
    inspector_id bigint references inspector,
    person_id bigint references person,
    paymentdocumenttype_id bigint references paymentdocumenttype,
    okato_id bigint references okato,
    paymentgroup_id bigint references paymentgroup,
    okatocode text,
    knowndate timestamp
);

create table adjustmentpayment (
    id bigserial primary key,
    paymentdocument_id bigint not null references paymentdocument on delete cascade,
    kbkadjustment text,
    okatoadjustment_id bigint references okato,
    paymentgroup_id bigint references paymentgroup
);

create table payment (
    id bigserial primary key,
    paymentdocument_id bigint not null references paymentdocument on delete cascade,
    paidaction_id bigint not null references paidaction,
    price numeric(18,2)
);

create table gisgmppayment (
    id bigserial primary key,
    paymenttypepaymentidentificationdatatypesystemidentifier text,
    payeridentifier text,
    payername text,
    documentnumber text,
    paymentdate timestamp,
    amount numeric(18,2) not null default 0,
    purpose text,
    kbk text,
    oktmo text,
    bankname text,
    loaddate timestamp,
    person_id bigint references person on delete set null
);

create view personview as
select p.id,
       coalesce(p.name, trim(concat_ws(' ', p.surname, p.firstname, p.middlename))) as name,
       p.address, p.number, p.isactive, p.identitydocument
from person p;

create view claimcheckview as
select c.*, i.code, i.longprintname
from claimcheck c
left join inspector ir on ir.id = c.inspector_id
left join inspectorate i on i.id = ir.inspectorate_id;

create view operationview as
select o.id, o.operationdate, o.price, t.name as operationtypename, o.operationtype_id,
       o.person_id, p.number as personnumber, o.inspectorate_id
from operation o
join person p on p.id = o.person_id
left join operationtype t on t.id = o.operationtype_id;
