// Sustituto de Microsoft SQL Server: servidor TDS (el protocolo de SQL Server) que atiende a
// System.Data.SqlClient y traslada cada procedimiento almacenado a una función de PostgreSQL.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Npgsql;

namespace SqlServerSustituto;

static class Programa
{
    public static string Postgres = "Host=127.0.0.1;Port=54329";

    static void Main(string[] args)
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        int puerto = args.Length > 0 ? int.Parse(args[0]) : 14330;
        if (args.Length > 1) Postgres = args[1];
        // Listens on the loopback address only, so unlike a SQL Server instance it cannot be
        // reached from other machines.
        var escucha = new TcpListener(IPAddress.Loopback, puerto);
        escucha.Start();
        Console.WriteLine("Sustituto de SQL Server escuchando en 127.0.0.1," + puerto);
        while (true)
        {
            var cliente = escucha.AcceptTcpClient();
            new Thread(() => new Sesion(cliente).Atender()) { IsBackground = true }.Start();
        }
    }
}

/// <summary>Error que llega al cliente como token ERROR de TDS (SqlException).</summary>
class ErrorSql : Exception
{
    public int Numero, Clase;
    public ErrorSql(int numero, string mensaje, int clase = 16) : base(mensaje) { Numero = numero; Clase = clase; }
}

/// <summary>Tipo TDS de una columna o de un parámetro de salida.</summary>
record TipoTds(byte Codigo, int Largo)
{
    public static readonly TipoTds SmallInt = new(0x26, 2), Int = new(0x26, 4), BigInt = new(0x26, 8), Bit = new(0x68, 1),
        Float = new(0x6D, 8), DateTime = new(0x6F, 8), NVarCharMax = new(0xE7, 0xFFFF), VarBinaryMax = new(0xA5, 0xFFFF);

    /// <summary>
    /// Decimal columns go out as FLOAT here, while SQL Server sends a DECIMAL column with its own
    /// precision and scale.
    /// </summary>
    public static TipoTds DeClr(Type t) =>
        t == typeof(short) ? SmallInt : t == typeof(int) ? Int : t == typeof(long) ? BigInt : t == typeof(bool) ? Bit :
        t == typeof(System.DateTime) ? DateTime : t == typeof(byte[]) ? VarBinaryMax :
        t == typeof(double) || t == typeof(float) || t == typeof(decimal) ? Float : NVarCharMax;
}

class Tabla
{
    public List<(string Nombre, TipoTds Tipo)> Columnas = new();
    public List<object[]> Filas = new();
    public int Indice(string nombre) => Columnas.FindIndex(c => string.Equals(c.Nombre, nombre, StringComparison.OrdinalIgnoreCase));
}

class Resultado
{
    public Tabla Tabla;
    public Dictionary<string, object> Salidas = new(StringComparer.OrdinalIgnoreCase);
}

class Parametro
{
    public string Nombre; public byte Estado; public byte Tipo; public int Largo; public object Valor;
    public bool Salida => (Estado & 1) != 0;
    public bool PorDefecto => (Estado & 2) != 0;
}

/// <summary>Una conexión de cliente: PRELOGIN, LOGIN7 y llamadas RPC, con su conexión a PostgreSQL.</summary>
class Sesion
{
    readonly TcpClient cliente;
    readonly NetworkStream red;
    int tamPaquete = 4096;
    byte idPaquete;
    NpgsqlConnection pg;
    static readonly byte[] Intercalacion = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static readonly Encoding Ansi = Encoding.GetEncoding(1252);

    public Sesion(TcpClient c) { cliente = c; red = c.GetStream(); }

    public void Atender()
    {
        try
        {
            while (true)
            {
                var (tipo, datos) = LeerMensaje();
                if (datos == null) break;
                switch (tipo)
                {
                    case 0x12: Enviar(0x04, Prelogin()); break;
                    case 0x10: if (!Login(datos)) return; break;
                    case 0x03: Enviar(0x04, Rpc(datos)); break;
                    // Only PRELOGIN, LOGIN7 and RPC messages are served: a SQL batch (0x01) or an
                    // attention (0x06) ends the session here, whereas SQL Server runs batches and
                    // cancels the request on attention.
                    default: throw new InvalidDataException("Paquete TDS no admitido: " + tipo);
                }
            }
        }
        catch (Exception e) { if (e is not IOException and not SocketException) Console.WriteLine("Conexión cerrada: " + e.Message); }
        finally { pg?.Dispose(); cliente.Dispose(); }
    }

    (byte, byte[]) LeerMensaje()
    {
        var ms = new MemoryStream();
        while (true)
        {
            var cab = LeerN(8);
            if (cab == null) return (0, null);
            int largo = cab[2] << 8 | cab[3];
            ms.Write(LeerN(largo - 8) ?? throw new IOException());
            if ((cab[1] & 1) != 0) return (cab[0], ms.ToArray());
        }
    }

    byte[] LeerN(int n)
    {
        var b = new byte[n];
        for (int l = 0; l < n;)
        {
            int r = red.Read(b, l, n - l);
            if (r <= 0) return null;
            l += r;
        }
        return b;
    }

    void Enviar(byte tipo, byte[] datos)
    {
        int max = tamPaquete - 8, pos = 0;
        do
        {
            int n = Math.Min(max, datos.Length - pos);
            bool ultimo = pos + n >= datos.Length;
            var cab = new byte[] { tipo, (byte)(ultimo ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, ++idPaquete, 0 };
            red.Write(cab);
            red.Write(datos, pos, n);
            pos += n;
        } while (pos < datos.Length);
        red.Flush();
    }

    static byte[] Prelogin()
    {
        // VERSION, ENCRYPTION (no admitido), INSTOPT, THREADID, MARS y terminador.
        var opciones = new (byte Id, byte[] Valor)[]
        {
            (0, new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }),
            (3, new byte[4]), (4, new byte[] { 0 })
        };
        var ms = new MemoryStream();
        int desplaz = opciones.Length * 5 + 1;
        foreach (var (id, v) in opciones)
        {
            ms.Write(new[] { id, (byte)(desplaz >> 8), (byte)desplaz, (byte)(v.Length >> 8), (byte)v.Length });
            desplaz += v.Length;
        }
        ms.WriteByte(0xFF);
        foreach (var (_, v) in opciones) ms.Write(v);
        return ms.ToArray();
    }

    bool Login(byte[] d)
    {
        string Cadena(int off, bool clave = false)
        {
            int ib = BitConverter.ToUInt16(d, off), cch = BitConverter.ToUInt16(d, off + 2);
            var b = new byte[cch * 2];
            Array.Copy(d, ib, b, 0, b.Length);
            if (clave)
                for (int i = 0; i < b.Length; i++) { int x = b[i] ^ 0xA5; b[i] = (byte)((x << 4 | x >> 4) & 0xFF); }
            return Encoding.Unicode.GetString(b);
        }
        int pedido = BitConverter.ToInt32(d, 8);
        string usuario = Cadena(40), clave = Cadena(44, true), bd = Cadena(68);
        var w = new Escritor();
        try
        {
            // The user name, password and database from LOGIN7 go to PostgreSQL as they are, so
            // the accounts checked are PostgreSQL roles rather than SQL Server logins, and any
            // failure comes back only as 4060 (database missing) or 18456.
            var csb = new NpgsqlConnectionStringBuilder(Programa.Postgres) { Username = usuario, Password = clave, Database = bd, Pooling = false };
            pg = new NpgsqlConnection(csb.ConnectionString);
            pg.Open();
        }
        catch (Exception e)
        {
            pg = null;
            if (e is PostgresException pe && pe.SqlState == "3D000")
                w.Error(4060, $"Cannot open database \"{bd}\" requested by the login. The login failed.", 11);
            else w.Error(18456, $"Login failed for user '{usuario}'.", 14);
            w.Done(0xFD, 0x02, 0);
            Enviar(0x04, w.ToArray());
            return false;
        }
        if (pedido >= 512 && pedido <= 32767) tamPaquete = pedido;
        w.EnvChange(1, bd, "master");
        w.EnvChangeBytes(7, Intercalacion);
        w.EnvChange(4, tamPaquete.ToString(), "4096");
        var ack = new Escritor();
        ack.Byte(1); ack.Bytes(new byte[] { 0x74, 0, 0, 4 }); ack.BVarChar("Microsoft SQL Server"); ack.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
        w.Token(0xAD, ack.ToArray());
        w.Done(0xFD, 0, 0);
        Enviar(0x04, w.ToArray());
        return true;
    }

    byte[] Rpc(byte[] d)
    {
        var l = new Lector(d) { Pos = BitConverter.ToInt32(d, 0) };
        var w = new Escritor();
        while (l.Pos < d.Length)
        {
            string nombre = "";
            bool leido = false;
            try
            {
                int largoNombre = l.U16();
                // Of the procedure numbers that TDS allows in place of a name, only 10
                // (sp_executesql) is recognised; SQL Server also serves sp_prepare, sp_execute and
                // the others, which here end as the unknown dbo.sp_desconocido with error 2812.
                nombre = largoNombre == 0xFFFF ? (l.U16() == 10 ? "sp_executesql" : "sp_desconocido") : l.Ucs2(largoNombre);
                l.U16();
                var ps = new List<Parametro>();
                while (l.Pos < d.Length && d[l.Pos] != 0xFF && d[l.Pos] != 0x80) ps.Add(l.Parametro());
                if (l.Pos < d.Length) l.Pos++;
                leido = true;
                var res = Procedimientos.Ejecutar(pg, nombre, ps);
                if (res.Tabla != null) { w.Tabla(res.Tabla); w.Done(0xFF, 0x11, res.Tabla.Filas.Count); }
                // The RETURNSTATUS token always carries 0, whereas SQL Server sends the value the
                // procedure returned.
                w.Byte(0x79); w.Bytes(BitConverter.GetBytes(0));
                int ordinal = 0;
                foreach (var p in ps)
                {
                    if (p.Salida)
                    {
                        res.Salidas.TryGetValue(p.Nombre.TrimStart('@'), out var v);
                        w.ValorRetorno(ordinal, p, v);
                    }
                    ordinal++;
                }
                w.Done(0xFE, 0, 0);
            }
            catch (Exception e)
            {
                var es = e as ErrorSql ?? new ErrorSql(50000, (e as PostgresException)?.MessageText ?? e.Message);
                Console.WriteLine(nombre + ": " + es.Message);
                w.Error(es.Numero, es.Message, es.Clase, nombre);
                w.Done(0xFE, 0x02, 0);
                if (!leido) break;
            }
        }
        return w.ToArray();
    }

    /// <summary>Lectura de los parámetros RPC enviados por el cliente.</summary>
    class Lector
    {
        readonly byte[] d; public int Pos;
        public Lector(byte[] datos) { d = datos; }
        public int U8() => d[Pos++];
        public int U16() { int v = BitConverter.ToUInt16(d, Pos); Pos += 2; return v; }
        public int I32() { int v = BitConverter.ToInt32(d, Pos); Pos += 4; return v; }
        public byte[] B(int n) { var b = new byte[n]; Array.Copy(d, Pos, b, 0, n); Pos += n; return b; }
        public string Ucs2(int n) => Encoding.Unicode.GetString(B(n * 2));

        public Parametro Parametro()
        {
            var p = new Parametro { Nombre = Ucs2(U8()), Estado = (byte)U8(), Tipo = (byte)U8() };
            switch (p.Tipo)
            {
                case 0x26: case 0x68:
                    p.Largo = U8();
                    int n = U8();
                    if (n > 0) p.Valor = p.Tipo == 0x68 ? B(n)[0] != 0 : n == 2 ? BitConverter.ToInt16(B(n)) : (object)BitConverter.ToInt32(B(n));
                    break;
                case 0xA7: case 0xAF: case 0xE7:
                    p.Largo = U16();
                    Pos += 5;
                    byte[] bytes;
                    if (p.Largo == 0xFFFF)
                    {
                        long total = BitConverter.ToInt64(d, Pos); Pos += 8;
                        if (total == -1) break;
                        var ms = new MemoryStream();
                        for (int c; (c = I32()) != 0;) ms.Write(B(c));
                        bytes = ms.ToArray();
                    }
                    else
                    {
                        int m = U16();
                        if (m == 0xFFFF) break;
                        bytes = B(m);
                    }
                    p.Valor = p.Tipo == 0xE7 ? Encoding.Unicode.GetString(bytes) : Ansi.GetString(bytes);
                    break;
                // Only int, bit, char, varchar and nvarchar parameters are read; SQL Server also
                // accepts datetime, decimal, varbinary and the other TDS types, which here fail
                // with error 8016.
                default: throw new ErrorSql(8016, $"Tipo de dato TDS 0x{p.Tipo:X2} no admitido en el parámetro {p.Nombre}.");
            }
            return p;
        }
    }
}

/// <summary>Escritura de los tokens de respuesta TDS.</summary>
class Escritor
{
    readonly MemoryStream ms = new();
    public byte[] ToArray() => ms.ToArray();
    public void Byte(int b) => ms.WriteByte((byte)b);
    public void Bytes(byte[] b) => ms.Write(b);
    public void U16(int v) => Bytes(BitConverter.GetBytes((ushort)v));
    public void BVarChar(string s) { Byte(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UsVarChar(string s) { U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void Token(int tipo, byte[] cuerpo) { Byte(tipo); U16(cuerpo.Length); Bytes(cuerpo); }

    public void EnvChange(int tipo, string nuevo, string viejo)
    {
        var e = new Escritor(); e.Byte(tipo); e.BVarChar(nuevo); e.BVarChar(viejo); Token(0xE3, e.ToArray());
    }

    public void EnvChangeBytes(int tipo, byte[] nuevo)
    {
        var e = new Escritor(); e.Byte(tipo); e.Byte(nuevo.Length); e.Bytes(nuevo); e.Byte(0); Token(0xE3, e.ToArray());
    }

    public void Error(int numero, string mensaje, int clase = 16, string proc = "")
    {
        var e = new Escritor();
        e.Bytes(BitConverter.GetBytes(numero)); e.Byte(1); e.Byte(clase);
        e.UsVarChar(mensaje.Length > 4000 ? mensaje[..4000] : mensaje); e.BVarChar("ZENRAVIK"); e.BVarChar(proc.Length > 120 ? proc[..120] : proc);
        // The line number sent is always 1, while SQL Server reports the line of the statement
        // that raised the error.
        e.Bytes(BitConverter.GetBytes(1));
        Token(0xAA, e.ToArray());
    }

    public void Done(int token, int estado, long filas)
    {
        Byte(token); U16(estado); U16(token == 0xFD ? 0 : 0xC1); Bytes(BitConverter.GetBytes(filas));
    }

    void InfoTipo(TipoTds t)
    {
        Byte(t.Codigo);
        if (t.Largo == 0xFFFF) { U16(0xFFFF); if (t.Codigo == 0xE7) Bytes(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 }); }
        else Byte(t.Largo);
    }

    void Valor(TipoTds t, object v)
    {
        if (v == null || v is DBNull)
        {
            if (t.Largo == 0xFFFF) Bytes(BitConverter.GetBytes(-1L)); else Byte(0);
            return;
        }
        if (t.Largo == 0xFFFF)
        {
            var b = v as byte[] ?? Encoding.Unicode.GetBytes(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
            Bytes(BitConverter.GetBytes((long)b.Length));
            if (b.Length > 0) { Bytes(BitConverter.GetBytes(b.Length)); Bytes(b); }
            Bytes(BitConverter.GetBytes(0));
            return;
        }
        Byte(t.Largo);
        if (t == TipoTds.Bit) Byte(Convert.ToBoolean(v) ? 1 : 0);
        else if (t == TipoTds.Float) Bytes(BitConverter.GetBytes(Convert.ToDouble(v)));
        else if (t == TipoTds.DateTime)
        {
            var f = Convert.ToDateTime(v);
            var dias = (f.Date - new DateTime(1900, 1, 1)).Days;
            Bytes(BitConverter.GetBytes(dias));
            Bytes(BitConverter.GetBytes((uint)Math.Min(25919999, Math.Round(f.TimeOfDay.TotalMilliseconds * 0.3))));
        }
        else
        {
            long n = Convert.ToInt64(v);
            Bytes(BitConverter.GetBytes(n).AsSpan(0, t.Largo).ToArray());
        }
    }

    public void Tabla(Tabla t)
    {
        Byte(0x81); U16(t.Columnas.Count);
        foreach (var (nombre, tipo) in t.Columnas)
        {
            Bytes(new byte[4]); U16(1); InfoTipo(tipo); BVarChar(nombre);
        }
        foreach (var fila in t.Filas)
        {
            Byte(0xD1);
            for (int i = 0; i < t.Columnas.Count; i++) Valor(t.Columnas[i].Tipo, fila[i]);
        }
    }

    public void ValorRetorno(int ordinal, Parametro p, object v)
    {
        var tipo = p.Tipo == 0x68 ? TipoTds.Bit : p.Largo == 2 ? TipoTds.SmallInt : TipoTds.Int;
        Byte(0xAC); U16(ordinal); BVarChar(p.Nombre); Byte(1); Bytes(new byte[4]); U16(1);
        InfoTipo(tipo); Valor(tipo, v);
    }
}
