-- Stand-in for the customer's SQL Server database: the tables and table functions that
-- ObiadekWydruki reads, in PostgreSQL. No rows: data belongs to the tests and the README's example.

create table GRUPYPOSILKOW (
    Podmiot                 integer         not null,
    IdGrupy                 integer         not null,
    NazwaGrupy              varchar(100)    not null,
    GrupaNorm               integer         not null,
    primary key (Podmiot, IdGrupy)
);

create table DEFPOSILKOW (
    Podmiot                 integer         not null,
    Typ                     integer         not null,
    IdGrupy                 integer         not null,
    NazwaPosilku            varchar(100)    not null,
    ProcDziennegoSpozycia   decimal(5,2)    not null,
    primary key (Podmiot, Typ)
);

create table NORMY (
    GrupaNorm               integer         not null,
    IdNormy                 integer         not null primary key,
    NazwaNormy              varchar(100)    not null,
    OdpTalerzowy            decimal(5,3)    not null
);

create table POSILKI (
    Podmiot                 integer         not null,
    DataPosilku             timestamp       not null,
    Typ                     integer         not null,
    IloscDzieci             integer         not null,
    IloscPersonelu          integer         not null,
    IloscPozost             integer         not null,
    IloscStraconych         integer         not null,
    RozkladOsob             varchar(200)    not null,
    Menu                    varchar(1000),
    Oper                    varchar(50),
    DataCzas                timestamp,
    primary key (Podmiot, DataPosilku, Typ)
);

create table WYDANIE (
    Podmiot                 integer         not null,
    DataPosilku             timestamp       not null,
    Typ                     integer         not null,
    Produkt                 varchar(100)    not null,
    Masa                    decimal(12,3)   not null,
    Kalorie                 decimal(12,2)   not null,
    WartoscP                decimal(12,2)   not null
);

create schema dbo;

-- Wydania dnia dla wszystkich typów posiłków
create function dbo.FunkcjaWydaniaPosilkowWszystkieNaDzien(pPodmiot integer, pData timestamp)
returns table (Typ integer, Produkt varchar, MasaSpozyta decimal, KalSpozyte decimal, Kal decimal)
language sql stable as $$
    select w.Typ, w.Produkt, w.Masa, w.Kalorie, w.Kalorie
      from WYDANIE w
     where w.Podmiot = pPodmiot and w.DataPosilku = pData
     order by w.Typ, w.Produkt
$$;

-- Wydania dnia dla typów posiłków, które DEFPOSILKOW zalicza do grupy
create function dbo.FunkcjaWydaniaPosilkowGrupaNaDzien(pPodmiot integer, pGrupa integer, pData timestamp)
returns table (Typ integer, Produkt varchar, MasaSpozyta decimal, KalSpozyte decimal, Kal decimal)
language sql stable as $$
    select w.Typ, w.Produkt, w.Masa, w.Kalorie, w.Kalorie
      from WYDANIE w
      join DEFPOSILKOW d on d.Podmiot = w.Podmiot and d.Typ = w.Typ
     where w.Podmiot = pPodmiot and d.IdGrupy = pGrupa and w.DataPosilku = pData
     order by w.Typ, w.Produkt
$$;
