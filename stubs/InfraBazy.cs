// Stand-in for Infra.Bazy, the maker's data-access library (not to be had here).
// It hands each query on to PostgreSQL through Npgsql; the connection string is Npgsql's.
using System;
using System.Data;
using System.Text.RegularExpressions;
using Npgsql;

namespace Infra.Bazy
{
    public static class FabrykaDostepu
    {
        public static DostepBd DajDostepBd(string pCS)
        {
            return new DostepBd(pCS);
        }
    }

    public class DostepBd
    {
        private readonly string cs;

        public DostepBd(string pCS)
        {
            this.cs = pCS;
        }

        public string DajConnectionString()
        {
            return this.cs;
        }

        // Pierwsza kolumna pierwszego wiersza, albo null
        public string PolDajStr(string select, params object[] parametry)
        {
            using (NpgsqlConnection polaczenie = new NpgsqlConnection(this.cs))
            using (NpgsqlCommand polecenie = DajPolecenie(select, polaczenie, parametry))
            {
                polaczenie.Open();
                object wartosc = polecenie.ExecuteScalar();
                return wartosc == null || wartosc is DBNull ? null : wartosc.ToString();
            }
        }

        public DataTable PolDajDT_DA(string select, string tableName, params object[] parametry)
        {
            DataSet ds = new DataSet();
            PolDajDS_DA(select, tableName, ds, parametry);
            return ds.Tables[tableName];
        }

        // Wypełnia tabelę tableName zestawu ds, dodając kolumny, których jej brak
        public void PolDajDS_DA(string select, string tableName, DataSet ds, params object[] parametry)
        {
            using (NpgsqlConnection polaczenie = new NpgsqlConnection(this.cs))
            using (NpgsqlDataAdapter da = new NpgsqlDataAdapter(DajPolecenie(select, polaczenie, parametry)))
            {
                da.Fill(ds, tableName);
            }
        }

        // Parametry przychodzą trójkami (wartość, DbType, rozmiar) i wiążą się kolejno z @0, @1, ...
        private static NpgsqlCommand DajPolecenie(string select, NpgsqlConnection polaczenie, object[] parametry)
        {
            NpgsqlCommand polecenie = new NpgsqlCommand(NaPostgreSql(select), polaczenie);
            for (int i = 0; i + 2 < parametry.Length; i += 3)
            {
                NpgsqlParameter parametr = new NpgsqlParameter("@" + (i / 3), (DbType)parametry[i + 1]);
                parametr.Value           = parametry[i];
                parametr.Size            = (int)parametry[i + 2];
                polecenie.Parameters.Add(parametr);
            }
            return polecenie;
        }

        // T-SQL convert(decimal(p,s), wyrażenie) -> cast(wyrażenie as decimal(p,s)); reszta zapytania bez zmian
        private static string NaPostgreSql(string select)
        {
            return Regex.Replace(select,
                @"convert\(\s*(decimal\(\d+,\s*\d+\))\s*,\s*((?>[^()]+|\((?<d>)|\)(?<-d>))*(?(d)(?!)))\)",
                "cast($2 as $1)", RegexOptions.IgnoreCase);
        }
    }
}
