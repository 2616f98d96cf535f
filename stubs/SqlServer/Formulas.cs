// Sustituto de Microsoft SQL Server: el motor de fórmulas de dbo.DocTablaListado (en SQL Server,
// CLR) para las fórmulas que envía el complemento: logos, códigos de barras y URL de validación.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Npgsql;
using QRCoder;

namespace SqlServerSustituto;

static class Formulas
{
    public static Resultado DocTablaListado(NpgsqlConnection pg, string formula)
    {
        var f = (formula ?? "").Trim();
        object valor;
        Match m;
        if ((m = Regex.Match(f, @"^LogoDAL\((\d+)\)\.Imagen(?:\.Miniatura\((\d+),(\d+),(\d+)\))?\.Bytes$")).Success)
        {
            var img = Escalar(pg, "SELECT dbo.logodal($1::smallint)", int.Parse(m.Groups[1].Value)) as byte[]
                ?? throw new ErrorSql(50000, $"No existe el logo {m.Groups[1].Value}.");
            if (m.Groups[2].Success)
            {
                double dpi = int.Parse(m.Groups[4].Value) / 25.4;
                img = Imagenes.Miniatura(img, Math.Max(1, (int)(int.Parse(m.Groups[2].Value) * dpi)), Math.Max(1, (int)(int.Parse(m.Groups[3].Value) * dpi)), false, int.Parse(m.Groups[4].Value));
            }
            valor = img;
        }
        else if ((m = Regex.Match(f, @"^DocTramiteDAL\((\d+),\s*(\d+)\)\.UrlValidacion$")).Success)
            valor = Escalar(pg, "SELECT dbo.doctramitedal($1::int, $2::smallint)", int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value));
        else if ((m = Regex.Match(f, @"^CodigoBarras(QR|EAN128)\((.*)\)\.Imagen\(([^()]*)\)\.Bytes$", RegexOptions.Singleline)).Success)
            valor = CodigoBarras(m.Groups[1].Value == "QR", Argumentos(m.Groups[2].Value), m.Groups[3].Value.Split(',').Select(s => s.Trim()).ToArray());
        else throw new ErrorSql(50000, "Fórmula no admitida: " + f);
        var t = new Tabla();
        t.Columnas.Add(("Valor", valor is byte[] ? TipoTds.VarBinaryMax : TipoTds.NVarCharMax));
        t.Filas.Add(new[] { valor ?? DBNull.Value });
        return new Resultado { Tabla = t };
    }

    static object Escalar(NpgsqlConnection pg, string sql, params object[] args)
    {
        using var cmd = new NpgsqlCommand(sql, pg);
        foreach (var a in args) cmd.Parameters.AddWithValue(a);
        return cmd.ExecuteScalar() is var v && v is DBNull ? null : v;
    }

    /// <summary>Separa los argumentos; dentro de un texto entre comillas, "" es una comilla.</summary>
    static List<string> Argumentos(string s)
    {
        var res = new List<string>();
        int i = 0;
        while (i < s.Length)
        {
            while (i < s.Length && s[i] == ' ') i++;
            int fin;
            if (i < s.Length && s[i] == '"')
            {
                fin = i + 1;
                while (fin < s.Length && (s[fin] != '"' || fin + 1 < s.Length && s[fin + 1] == '"')) fin += s[fin] == '"' ? 2 : 1;
                if (fin >= s.Length) throw new ErrorSql(50000, "Texto sin cerrar en la fórmula.");
                res.Add(s.Substring(i + 1, fin - i - 1).Replace("\"\"", "\""));
                fin = s.IndexOf(',', fin);
            }
            else
            {
                fin = s.IndexOf(',', i);
                res.Add(s.Substring(i, (fin < 0 ? s.Length : fin) - i).Trim());
            }
            if (fin < 0) break;
            i = fin + 1;
        }
        return res;
    }

    /// <summary>.Imagen(dpi, texto), .Imagen(ancho, alto, margen[, texto, dpi]): medidas en mm, margen en módulos.</summary>
    static byte[] CodigoBarras(bool qr, List<string> a, string[] img)
    {
        if (a.Count == 0 || a[0].Length == 0) throw new ErrorSql(50000, "El código de barras no tiene texto que codificar.");
        bool[,] m = qr ? MatrizQR(a) : MatrizEAN128(a[0]);
        int modulos = m.GetLength(0);
        var inv = CultureInfo.InvariantCulture;
        int N(int i, int def) => i < img.Length && int.TryParse(img[i], NumberStyles.Integer, inv, out var v) ? v : def;
        string texto = img.Length == 2 && img[1] == "true" || img.Length == 5 && img[3] == "true" ? a[0] : null;
        if (img.Length <= 2)
        {
            double dpi = N(0, 300) / 25.4;
            int px = Math.Max(1, (int)Math.Round((qr ? 0.5 : 0.25) * dpi));
            return Imagenes.Dibujar(m, px, qr ? px : Math.Max(1, (int)(15 * dpi)), qr ? 4 : 10, N(0, 300), texto);
        }
        double p = N(4, 300) / 25.4;
        int ancho = Math.Max(1, (int)(N(0, 20) * p)), alto = Math.Max(1, (int)(N(1, 20) * p)), margen = Math.Max(0, N(2, 4));
        int mod = Math.Max(1, ancho / (modulos + 2 * margen));
        if (qr) mod = Math.Max(1, Math.Min(mod, alto / (modulos + 2 * margen)));
        return Imagenes.Dibujar(m, mod, qr ? mod : alto, margen, N(4, 300), texto);
    }

    static bool[,] MatrizQR(List<string> a)
    {
        var nivel = (a.Count > 1 ? a[1] : "") switch
        {
            "NivelErroresQR.Bajo" => QRCodeGenerator.ECCLevel.L, "NivelErroresQR.Alto" => QRCodeGenerator.ECCLevel.Q,
            "NivelErroresQR.Maximo" => QRCodeGenerator.ECCLevel.H, _ => QRCodeGenerator.ECCLevel.M
        };
        var tipo = a.Count > 2 ? a[2] : "TipoCodigoQR.Automatico";
        if (tipo == "TipoCodigoQR.Numerico" && !a[0].All(char.IsDigit)) throw new ErrorSql(50000, "El texto del código QR no es numérico.");
        if (tipo == "TipoCodigoQR.Alfanumerico" && !a[0].All(c => "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ $%*+-./:".Contains(c)))
            throw new ErrorSql(50000, "El texto del código QR no es alfanumérico.");
        int version = a.Count > 3 && int.TryParse(a[3], out var v) && v > 0 ? v : -1;
        QRCodeData datos;
        try { datos = new QRCodeGenerator().CreateQrCode(a[0], nivel, tipo == "TipoCodigoQR.Binario", false, QRCodeGenerator.EciMode.Default, version); }
        catch (Exception e) { throw new ErrorSql(50000, "No se puede generar el código QR: " + e.Message); }
        int n = datos.ModuleMatrix.Count - 8;
        var m = new bool[n, n];
        for (int y = 0; y < n; y++)
            for (int x = 0; x < n; x++) m[x, y] = datos.ModuleMatrix[y + 4][x + 4];
        return m;
    }

    static bool[,] MatrizEAN128(string texto)
    {
        var opciones = new Dictionary<ZXing.EncodeHintType, object> { [ZXing.EncodeHintType.GS1_FORMAT] = true, [ZXing.EncodeHintType.MARGIN] = 0 };
        ZXing.Common.BitMatrix bm;
        try { bm = new ZXing.OneD.Code128Writer().encode(texto, ZXing.BarcodeFormat.CODE_128, 1, 1, opciones); }
        catch (Exception e) { throw new ErrorSql(50000, "No se puede generar el código EAN-128: " + e.Message); }
        var m = new bool[bm.Width, 1];
        for (int x = 0; x < bm.Width; x++) m[x, 0] = bm[x, 0];
        return m;
    }
}
