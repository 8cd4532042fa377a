-- Dane testowe: podmiot 1, 01-12-2026 trzy posiłki w dwóch grupach; 02-12-2026 posiłek bez wydań
insert into GRUPYPOSILKOW values (1, 0, 'Wszystkie posiłki', 1), (1, 1, 'Przedszkole', 1), (1, 2, 'Żłobek', 2), (1, 3, 'Bez posiłków', 1);
insert into NORMY values (1, 1, 'Dzieci 3-6 lat', 0.100), (1, 2, 'Personel', 0.200), (2, 3, 'Dzieci do 3 lat', 0.500);
insert into DEFPOSILKOW values (1, 1, 1, 'Śniadanie', 25), (1, 2, 1, 'Obiad', 50), (1, 3, 2, 'Podwieczorek', 25);
insert into POSILKI values
    (1, '2026-12-01', 1,  6, 4, 0, 0, '1:6;2:4',  null, null, null),
    (1, '2026-12-01', 2, 14, 1, 0, 0, '1:14;2:1', null, null, null),
    (1, '2026-12-01', 3,  5, 0, 0, 0, '3:5',      null, null, null),
    (1, '2026-12-02', 1,  6, 4, 0, 0, '1:6;2:4',  null, null, null);
insert into WYDANIE values
    (1, '2026-12-01', 1, 'Chleb',     1.000, 2500,  10.00),
    (1, '2026-12-01', 1, 'Masło',     0.200, 1400,   5.05),
    (1, '2026-12-01', 2, 'Zupa',      3.000, 1500, 120.00),
    (1, '2026-12-01', 2, 'Ziemniaki', 1.500, 1200,  81.60),
    (1, '2026-12-01', 3, 'Jogurt',    0.750,  450,   5.25);
