// Sustituto de Microsoft SQL Server: cada procedimiento almacenado se ejecuta como la función de
// PostgreSQL del mismo esquema y nombre; lo que SQL Server hacía con CLR lo hace aquí C#.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Npgsql;

namespace SqlServerSustituto;

static class Procedimientos
{
    delegate Resultado Extension(NpgsqlConnection pg, Dictionary<string, object> args);

    // Procedimientos cuyo resultado completa o calcula C# (imágenes, ficheros Word, fórmulas).
    static readonly Dictionary<string, Extension> Extensiones = new()
    {
        ["addin.listarimagenes"] = ListarImagenes,
        ["addin.listadovariablesusadas"] = ListadoVariablesUsadas,
        ["addin.listardocsplantilla"] = ListarDocsPlantilla,
        ["dbo.fichbloqueado"] = FichBloqueado,
        ["dbo.doctablalistado"] = (pg, a) => Formulas.DocTablaListado(pg, Texto(a, "formula")),
        ["dbo.validarformulasplantilla"] = ValidarFormulasPlantilla,
    };

    public static Resultado Ejecutar(NpgsqlConnection pg, string nombre, List<Parametro> ps)
    {
        if (nombre == "sp_executesql") return EjecutarSql(pg, ps);
        var args = new Dictionary<string, object>();
        foreach (var p in ps.Where(p => !p.PorDefecto))
            args[p.Nombre.TrimStart('@').ToLowerInvariant()] = p.Valor ?? DBNull.Value;
        var (esquema, proc) = Partir(nombre);
        if (Extensiones.TryGetValue(esquema + "." + proc, out var ext)) return ext(pg, args);
        return Llamar(pg, esquema, proc, args, ps.Any(p => p.Salida), nombre);
    }

    static ErrorSql NoExiste(string nombre) => new(2812, $"Could not find stored procedure '{nombre}'.");

    static (string, string) Partir(string nombre)
    {
        // A three- or four-part name keeps only its last two parts, so the database and server
        // parts are ignored, unlike SQL Server; names are also lowercased to match PostgreSQL
        // function names.
        var partes = nombre.Replace("[", "").Replace("]", "").ToLowerInvariant().Split('.');
        return partes.Length > 1 ? (partes[^2], partes[^1]) : ("dbo", partes[0]);
    }

    record Funcion(int Oid, string Retorno, List<(string Nombre, string Tipo)> Entradas, int ConDefecto);

    static Funcion Buscar(NpgsqlConnection pg, string esquema, string nombre)
    {
        using var cmd = new NpgsqlCommand(@"SELECT p.oid::int, p.prorettype::regtype::text, coalesce(p.proargnames, '{}'),
            coalesce(p.proallargtypes, p.proargtypes::oid[])::regtype[]::text[], coalesce(p.proargmodes::text[], '{}'), p.pronargdefaults::int
            FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace WHERE n.nspname = $1 AND p.proname = $2", pg);
        cmd.Parameters.AddWithValue(esquema);
        cmd.Parameters.AddWithValue(nombre);
        using var r = cmd.ExecuteReader();
        if (!r.Read()) return null;
        var nombres = (string[])r[2]; var tipos = (string[])r[3]; var modos = (string[])r[4];
        var entradas = new List<(string, string)>();
        for (int i = 0; i < tipos.Length; i++)
            if (modos.Length == 0 || modos[i] == "i" || modos[i] == "b") entradas.Add((i < nombres.Length ? nombres[i] : "", tipos[i]));
        return new Funcion(r.GetInt32(0), r.GetString(1), entradas, r.GetInt32(5));
    }

    /// <summary>Llama a la función de PostgreSQL con los parámetros por nombre.</summary>
    public static Resultado Llamar(NpgsqlConnection pg, string esquema, string nombre, Dictionary<string, object> args, bool conSalidas, string original = null)
    {
        var f = Buscar(pg, esquema, nombre) ?? throw NoExiste(original ?? nombre);
        using var cmd = new NpgsqlCommand { Connection = pg };
        var lista = new List<string>();
        foreach (var (clave, valor) in args)
        {
            var e = f.Entradas.FindIndex(x => x.Nombre == clave);
            if (e < 0) throw new ErrorSql(8145, $"@{clave} is not a parameter for procedure {original ?? nombre}.");
            var tipo = f.Entradas[e].Tipo;
            cmd.Parameters.Add(new NpgsqlParameter { Value = Convertir(valor, tipo) });
            lista.Add($"{clave} => ${cmd.Parameters.Count}::{tipo}");
        }
        foreach (var (arg, _) in f.Entradas.Take(f.Entradas.Count - f.ConDefecto))
            if (!args.ContainsKey(arg))
                throw new ErrorSql(201, $"Procedure or function '{original ?? nombre}' expects parameter '@{arg}', which was not supplied.");
        var llamada = $"{esquema}.{nombre}({string.Join(", ", lista)})";
        var res = new Resultado();
        if (f.Retorno == "void")
        {
            cmd.CommandText = "SELECT " + llamada;
            cmd.ExecuteNonQuery();
            return res;
        }
        cmd.CommandText = "SELECT * FROM " + llamada;
        var t = new Tabla();
        using (var r = cmd.ExecuteReader())
        {
            for (int i = 0; i < r.FieldCount; i++) t.Columnas.Add((r.GetName(i), TipoTds.DeClr(r.GetFieldType(i))));
            while (r.Read())
            {
                var fila = new object[r.FieldCount];
                r.GetValues(fila);
                t.Filas.Add(fila);
            }
        }
        // Output parameters are taken by column name from the first row the function returns,
        // whereas a SQL Server procedure sets them directly; if no row comes back, every output
        // parameter is sent as null.
        if (conSalidas)
        {
            if (t.Filas.Count > 0)
                for (int i = 0; i < t.Columnas.Count; i++) res.Salidas[t.Columnas[i].Nombre] = t.Filas[0][i];
        }
        else res.Tabla = t;
        return res;
    }

    static object Convertir(object v, string tipo)
    {
        if (v is DBNull) return v;
        var inv = System.Globalization.CultureInfo.InvariantCulture;
        return tipo switch
        {
            "smallint" => Convert.ToInt16(v, inv),
            "smallint[]" => (short[])v,
            "integer" => Convert.ToInt32(v, inv),
            "bigint" => Convert.ToInt64(v, inv),
            "boolean" => Convert.ToBoolean(v, inv),
            "bytea" => (byte[])v,
            "double precision" => Convert.ToDouble(v, inv),
            "timestamp without time zone" => Convert.ToDateTime(v, inv),
            _ => Convert.ToString(v, inv)
        };
    }

    static string Texto(Dictionary<string, object> a, string k) => a.TryGetValue(k, out var v) && v is not DBNull ? Convert.ToString(v) : null;

    /// <summary>sp_executesql: solo la consulta que usa el complemento, OBJECT_ID(@x,'P').</summary>
    static Resultado EjecutarSql(NpgsqlConnection pg, List<Parametro> ps)
    {
        var sql = ps.Count > 0 ? Convert.ToString(ps[0].Valor) : "";
        var m = Regex.Match(sql, @"^\s*SELECT\s+OBJECT_ID\s*\(\s*@(\w+)\s*,\s*'P'\s*\)\s*;?\s*$", RegexOptions.IgnoreCase);
        if (!m.Success) throw new ErrorSql(40000, "Consulta no admitida por este servidor: " + sql);
        var p = ps.Skip(2).FirstOrDefault(x => string.Equals(x.Nombre, "@" + m.Groups[1].Value, StringComparison.OrdinalIgnoreCase))
            ?? throw new ErrorSql(137, $"Must declare the scalar variable \"@{m.Groups[1].Value}\".");
        object oid = DBNull.Value;
        if (p.Valor is string nombre)
        {
            var (esquema, proc) = Partir(nombre);
            var f = Buscar(pg, esquema, proc);
            // OBJECT_ID gives the oid of the PostgreSQL function with that schema and name rather
            // than a SQL Server object id, and null when there is no such function.
            if (f != null) oid = f.Oid;
        }
        var t = new Tabla();
        t.Columnas.Add(("", TipoTds.Int));
        t.Filas.Add(new[] { oid });
        return new Resultado { Tabla = t };
    }

    static Resultado ListarImagenes(NpgsqlConnection pg, Dictionary<string, object> a)
    {
        var res = Llamar(pg, "addin", "listarimagenes", a, false);
        int x = Convert.ToInt32(a.GetValueOrDefault("thumbx", 64)), y = Convert.ToInt32(a.GetValueOrDefault("thumby", 64));
        if (x < 1 || y < 1 || x > 1024 || y > 1024) throw new ErrorSql(50000, $"Tamaño de miniatura no válido: {x} x {y}.");
        int i = res.Tabla.Indice("miniatura");
        foreach (var fila in res.Tabla.Filas)
            if (fila[i] is byte[] b) fila[i] = Imagenes.Miniatura(b, x, y);
        return res;
    }

    static Resultado ListarDocsPlantilla(NpgsqlConnection pg, Dictionary<string, object> a)
    {
        var res = Llamar(pg, "addin", "listardocsplantilla", a, false);
        int ruta = res.Tabla.Indice("Ruta"), bloq = res.Tabla.Indice("EstaBloqueado");
        foreach (var fila in res.Tabla.Filas) fila[bloq] = Word.EstaBloqueado(fila[ruta] as string) ? 1 : 0;
        return res;
    }

    static Resultado FichBloqueado(NpgsqlConnection pg, Dictionary<string, object> a)
    {
        a.Remove("enuso");
        var t = Llamar(pg, "dbo", "fichbloqueado", a, false).Tabla;
        var res = new Resultado();
        res.Salidas["enUso"] = t.Filas.Any(f => Word.EstaBloqueado(f[0] as string));
        return res;
    }

    static Resultado ListadoVariablesUsadas(NpgsqlConnection pg, Dictionary<string, object> a)
    {
        a.Remove("enuso");
        var docs = Llamar(pg, "addin", "listadovariablesusadas", a, false).Tabla;
        if (docs.Filas.Count == 0) throw new ErrorSql(50000, "La plantilla no tiene documento en ese idioma.");
        var ruta = (string)docs.Filas[0][0];
        var res = new Resultado { Tabla = new Tabla() };
        res.Tabla.Columnas.Add(("NombreCampo", TipoTds.NVarCharMax));
        bool enUso = Word.EstaBloqueado(ruta);
        res.Salidas["enUso"] = enUso;
        if (!enUso)
            foreach (var campo in Word.CamposMergeField(ruta)) res.Tabla.Filas.Add(new object[] { campo });
        return res;
    }

    /// <summary>Sustituto del compilador de fórmulas: una fórmula vacía o con paréntesis,
    /// corchetes o comillas sin cerrar tiene error.</summary>
    static Resultado ValidarFormulasPlantilla(NpgsqlConnection pg, Dictionary<string, object> a)
    {
        var id = Convert.ToInt32(a.GetValueOrDefault("idplantilla") ?? throw new ErrorSql(201, "Procedure or function 'ValidarFormulasPlantilla' expects parameter '@IDPlantilla', which was not supplied."));
        var errores = new List<short>();
        using (var cmd = new NpgsqlCommand("SELECT idformula, formula FROM dbo.plantillaformula WHERE idplantilla = $1", pg))
        {
            cmd.Parameters.AddWithValue(id);
            using var r = cmd.ExecuteReader();
            while (r.Read())
                if (!FormulaCorrecta(r.IsDBNull(1) ? "" : r.GetString(1))) errores.Add(r.GetInt16(0));
        }
        a["conerror"] = errores.ToArray();
        return Llamar(pg, "dbo", "validarformulasplantilla", a, false);
    }

    public static bool FormulaCorrecta(string f)
    {
        if (string.IsNullOrWhiteSpace(f)) return false;
        var pila = new Stack<char>();
        for (int i = 0; i < f.Length; i++)
        {
            char c = f[i];
            if (c == '"' || c == '\'')
            {
                int fin = f.IndexOf(c, i + 1);
                if (fin < 0) return false;
                i = fin;
            }
            else if (c == '(' || c == '[' || c == '{') pila.Push(c);
            else if (c == ')' || c == ']' || c == '}')
            {
                if (pila.Count == 0 || pila.Pop() != (c == ')' ? '(' : c == ']' ? '[' : '{')) return false;
            }
        }
        return pila.Count == 0;
    }
}
