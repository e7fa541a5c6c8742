/*
 * Pulls rows from a SQL Server or Oracle database with a query supplied by the caller and posts
 * them in blocks of 1000 to the REST endpoint at Helpers.Constants.EndpointV2, for three record
 * kinds: time marks (Afd), employees (Emp) and allowances (Just). Each public sync method first
 * checks the connection silently through SqlDbTestConnection. It then passes the query to a
 * private reader method chosen by dbtype, which checks required columns by name through
 * ExistColumn and maps rows into model objects. Failures come back as ResultService values, and
 * exceptions also go to Sentry. The time-mark path shares state with ConfigService: it reads
 * AfdLastDate to skip marks already sent and writes it back after each accepted block.
 */
using Microsoft.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;
using RestSharp;
using Sentry;
using ZenroZa.Models;

namespace ZenroZa.Services
{
    /// <summary>
    /// All members are static and keep no state of their own. The only shared state is
    /// ConfigService.Instance.Config, which is read for the token and AfdLastDate and saved by the
    /// time-mark sync.
    /// </summary>
    internal static class DatabaseService
    {
        /// <summary>
        /// Opens and closes a connection to prove the string works, and returns true on success.
        /// The message argument 0 shows a success box, and any other value hides it; the sync
        /// methods pass 1. Failure feedback is not hidden: an empty string always shows a warning
        /// box, and an exception that is not from Oracle always shows an error box.
        /// </summary>
        public static bool SqlDbTestConnection(string connectionString, int dbtype, int message = 0)
        {
            // Strings that hold only whitespace count as empty, so "   " is rejected here before
            // any connection object is built.
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                MessageBox.Show("Por favor, insira uma string de conexão.", "Aviso", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            try
            {
                // dbtype 0 means SQL Server; every other value, not only 1, takes the Oracle
                // branch.
                if (dbtype == 0)
                {
                    // The using declaration disposes the connection when the block exits,
                    // including when Open throws into the catch below.
                    using var conn = new SqlConnection(connectionString);
                    conn.Open();
                    if (message == 0)
                        MessageBox.Show("Conexão bem-sucedida!", "Sucesso", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    conn.Close();
                    return true;

                }
                else
                {
                    using var conn = new OracleConnection(connectionString);
                    conn.Open();
                    if (message ==0)
                        MessageBox.Show("Conexão bem-sucedida!", "Sucesso", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    conn.Close();
                    return true;

                }
            }
            catch (OracleException ex)
            {
                // Oracle failures are written to the console with the provider error number
                // instead of a message box. With message 1, the user learns of an Oracle
                // connection failure only through the false return.
                Console.WriteLine("Erro Oracle: " + ex.Message);
                Console.WriteLine($"Código: {ex.Number}");
                return false;
            }
            catch (Exception ex)
            {
                // Any other exception, including a SqlException from SQL Server, shows an error
                // box whatever the message argument is.
                MessageBox.Show("Erro ao conectar: " + ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Runs the query once to see whether it executes and whether it yields rows, and shows a
        /// box either way. It returns true whenever the query executes, even with no rows, and
        /// false on an empty query or any exception. No row values are read.
        /// </summary>
        public static bool SQLDbTestQuery(string conn, int dbtype, string query)
        {
            if (string.IsNullOrWhiteSpace(query))
            {
                MessageBox.Show("Por favor, insira uma consulta SQL.", "Aviso", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            try
            {
                if (dbtype == 0)
                {
                    // The result of the silent check is not used, so a failing string still
                    // reaches the Open below, which throws into the catch.
                    SqlDbTestConnection(conn, dbtype, 1);
                    using var connection = new SqlConnection(conn);
                    connection.Open();
                    var cmdSql = new SqlCommand(query, connection);
                    var dr = cmdSql.ExecuteReader();
                    // HasRows only decides which message is shown; both branches return true.
                    if (dr.HasRows)
                    {
                        MessageBox.Show("A consulta executou com sucesso!", "Sucesso", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show("A consulta não retornou itens", "Informação", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    return true;
                }
                else
                {
                    // Same flow as the SQL Server branch, using the Oracle provider. A failed
                    // Oracle check only writes to the console, and the Open below then throws into
                    // the catch.
                    SqlDbTestConnection(conn, dbtype, 1);
                    using var connection = new OracleConnection(conn);
                    connection.Open();
                    var cmdOracle = new OracleCommand(query, connection);
                    var dr = cmdOracle.ExecuteReader();
                    if (dr.HasRows)
                    {
                        MessageBox.Show("A consulta executou com sucesso!", "Sucesso", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show("A consulta não retornou itens", "Informação", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                // The exception message is shown, and execution falls through to the false return
                // below.
                MessageBox.Show("Erro ao executar a consulta: " + ex.Message, "Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

        /// <summary>
        /// Sends time marks to the DbAfd endpoint. The reader it calls has already sorted them by
        /// time and dropped marks older than the saved AfdLastDate minus two minutes. After each
        /// accepted block, AfdLastDate is set to that block's latest mark and the config is saved,
        /// so the next run resumes from the last accepted block even if this run stops partway.
        /// </summary>
        public static async Task<ResultService> AfdSyncDatabase(string conn, string query, int dbtype)
        {
            try
            {
                // The check runs silently (message 1), but a failure still produces whatever box
                // or console output SqlDbTestConnection gives, and then this fixed message is
                // returned.
                if (!SqlDbTestConnection(conn, dbtype, 1))
                    return ResultService.Failure("Falha ao conectar no banco de dados!");

                // Placeholder value that both branches below overwrite.
                ResultService<List<DatabaseAfdIntegModel>?> dbSync = new();

                // Same dbtype rule as the connection check: 0 uses the SQL Server reader, and
                // anything else uses Oracle.
                if (dbtype == 0)
                {
                    dbSync = AfdExecQuerySql(conn, query);
                }
                else
                {
                    dbSync = AfdExecQueryOracle(conn, query);
                }

                // A reader failure, such as no rows or missing required columns, passes its
                // message through unchanged.
                if (!dbSync.IsSuccess || dbSync.Value == null) return ResultService.Failure(dbSync.ErrorMessage);

                // Number of 1000-record blocks, rounded up; the double cast keeps the division
                // from truncating. For 2500 marks, 2500 / 1000.0 = 2.5, whose ceiling is 3, giving
                // blocks 0-999, 1000-1999 and 2000-2499. An empty list after filtering gives 0
                // blocks, and the method returns success without posting.
                int numReg = (int)Math.Ceiling((double)dbSync.Value!.Count / 1000);

                for (int i = 0; i < numReg; i++)
                {
                    // A new RestClient is built and disposed for every block, while the employee
                    // and allowance syncs share one client across the loop.
                    using var client = new RestClient(Helpers.Constants.EndpointV2);
                    var request = new RestRequest("api/zenroza/DbAfd");
                    // The token is read from the shared config for each block, so every request
                    // carries the current value.
                    request.AddHeader("AUTH-TOKEN", ConfigService.Instance.Config.Token);

                    // Skip/Take is a deferred query over the list, so it is enumerated again by
                    // the Max below. The list does not change between the two, so both see the
                    // same block.
                    var dataLote = dbSync.Value.Skip(i * 1000).Take(1000); // bloco de 1000

                    request.AddBody(dataLote);

                    // Only a successful status moves AfdLastDate forward. The marks of a rejected
                    // block stay newer than the saved date, so the next run sends them again.
                    var response = await client.PostAsync(request);

                    if (response.IsSuccessStatusCode)
                    {
                        // Latest mark of the block, parsed the same way as in the readers. The
                        // list arrives sorted ascending, so this is the block's last record, and
                        // within a run each block's maximum is at least the previous one's. If the
                        // last record is at 17:45:10 on its day, that full date and time is saved.
                        DateTime maisRecente = dataLote
                            .Select(r => DateTime.ParseExact($"{r.DtMarcacao} {r.HrMarcacao}", "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture))
                            .Max();

                        ConfigService.Instance.Config.DatabaseInfo.AfdLastDate = maisRecente;
                        // Saved after every accepted block rather than once at the end, so
                        // progress survives a failure on a later block.
                        ConfigService.Save(ConfigService.Instance.Config);
                    }
                    else
                    {
                        // Stops at the first rejected block; earlier blocks stay posted and their
                        // AfdLastDate stays saved.
                        return ResultService.Failure(request.ToString());
                    }
                }

                return ResultService.Success();
            }
            catch(Exception ex)
            {
                // Exceptions from the HTTP calls, the parsing or the config save are reported to
                // Sentry and returned as a failure carrying their message.
                SentrySdk.CaptureException(ex);
                return ResultService.Failure(ex.Message);
            }
        }

        /// <summary>
        /// Reads time marks from SQL Server into memory, then sorts and filters them. Column names
        /// are matched without regard to case. PIS or CPF is required, plus DataMarcacao and
        /// HoraMarcacao. NSR, NumRep and TimeZone are optional and become "" when absent or NULL.
        /// No rows, missing required columns, a NULL or non-text value in a column read with
        /// GetString, or a date and time that does not parse each end as a failure result.
        /// </summary>
        private static ResultService<List<DatabaseAfdIntegModel>?> AfdExecQuerySql(string conn, string query)
        {
            try
            {
                using var connection = new SqlConnection(conn);
                connection.Open();
                using var cmd = new SqlCommand(query, connection);
                using var dr = cmd.ExecuteReader();

                // HasRows is checked before the schema, so an empty result gives this message
                // rather than a missing-column one.
                if (!dr.HasRows)
                    return ResultService<List<DatabaseAfdIntegModel>?>.Failure("Não foi encontrada linhas para processamento.");

                // Each flag is computed once from the result schema and reused for every row.
                var hasPis = ExistColumn(dr, "PIS");
                var hasCpf = ExistColumn(dr, "CPF");
                var hasDtMarcacao = ExistColumn(dr, "DataMarcacao");
                var hasHrMarcacao = ExistColumn(dr, "HoraMarcacao");
                var hasNsr = ExistColumn(dr, "NSR");
                var hasNumRep = ExistColumn(dr, "NumRep");
                var hasTimeZone = ExistColumn(dr, "TimeZone");

                // A valid result has PIS or CPF (or both) together with both the date and the time
                // column. A result with PIS and DataMarcacao but no HoraMarcacao fails here.
                if((!hasPis && !hasCpf) || (!hasDtMarcacao || !hasHrMarcacao)) return ResultService<List<DatabaseAfdIntegModel>?>.Failure("Não possui colunas obrigatórias.");

                var lista = new List<DatabaseAfdIntegModel?>();
                while (dr.Read())
                {
                    // Documento takes PIS whenever that column exists, even if CPF is also
                    // present. A NULL there makes GetString throw, and the catch turns that into a
                    // failure.
                    lista.Add(new DatabaseAfdIntegModel
                    {
                        Documento = hasPis ? dr.GetString(dr.GetOrdinal("PIS")) : dr.GetString(dr.GetOrdinal("CPF")),
                        NSR = hasNsr && !dr.IsDBNull(dr.GetOrdinal("NSR")) ? dr.GetString(dr.GetOrdinal("NSR")) : "",
                        NumREP = hasNumRep && !dr.IsDBNull(dr.GetOrdinal("NumRep")) ? dr.GetString(dr.GetOrdinal("NumRep")) : "",
                        DtMarcacao = dr.GetString(dr.GetOrdinal("DataMarcacao")),
                        HrMarcacao = dr.GetString(dr.GetOrdinal("HoraMarcacao")),
                        TimeZone = hasTimeZone && !dr.IsDBNull(dr.GetOrdinal("TimeZone")) ? dr.GetString(dr.GetOrdinal("TimeZone")) : "",
                    });
                }

                // AfdLastDate is written by AfdSyncDatabase after each accepted block. A null
                // value, or no DatabaseInfo, keeps every mark.
                var filtro = ConfigService.Instance.Config.DatabaseInfo?.AfdLastDate;
                // DtMarcacao and HrMarcacao are joined with a space and parsed exactly as
                // yyyy-MM-dd HH:mm:ss, so the columns must come back in that text form. Ascending
                // order puts the oldest marks in the first blocks that AfdSyncDatabase posts.
                lista = lista
                    .OrderBy(r => DateTime.ParseExact($"{r.DtMarcacao} {r.HrMarcacao}", "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture))
                    .Where(r =>
                    {
                        // Marks from two minutes before the saved date onward are kept, so the
                        // newest marks already sent are sent again. For example, a saved 08:30:00
                        // keeps marks at 08:28:00 and later and drops one at 08:27:59.
                        var dtComb = DateTime.ParseExact($"{r.DtMarcacao} {r.HrMarcacao}", "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                        if (filtro != null)
                            return dtComb >= (filtro?.AddMinutes(-2));
                        else
                            return true;
                    })
                    .ToList();

                return ResultService<List<DatabaseAfdIntegModel>?>.Success(lista);
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                return ResultService<List<DatabaseAfdIntegModel>?>.Failure(ex.Message);
            }
        }

        /// <summary>
        /// Oracle version of AfdExecQuerySql, with the same required columns, "" defaults, ordering
        /// and two-minute window; only the reader type differs.
        /// </summary>
        private static ResultService<List<DatabaseAfdIntegModel>?> AfdExecQueryOracle(string conn, string query)
        {
            try
            {
                var lista = new List<DatabaseAfdIntegModel?>();

                using var connection = new OracleConnection(conn);
                connection.Open();
                using var command = new OracleCommand(query, connection);
                using var reader = command.ExecuteReader();

                if (!reader.HasRows)
                    return ResultService<List<DatabaseAfdIntegModel>?>.Failure("Não foi encontrada linhas para processamento.");

                var hasPis = ExistColumn(reader, "PIS");
                var hasCpf = ExistColumn(reader, "CPF");
                var hasDtMarcacao = ExistColumn(reader, "DataMarcacao");
                var hasHrMarcacao = ExistColumn(reader, "HoraMarcacao");
                var hasNsr = ExistColumn(reader, "NSR");
                var hasNumRep = ExistColumn(reader, "NumRep");
                var hasTimeZone = ExistColumn(reader, "TimeZone");

                if ((!hasPis && !hasCpf) || (!hasDtMarcacao || !hasHrMarcacao)) return ResultService<List<DatabaseAfdIntegModel>?>.Failure("Não possui colunas obrigatórias.");

                while (reader.Read())
                {
                    lista.Add(new DatabaseAfdIntegModel
                    {                        
                        Documento = hasPis ? reader.GetString(reader.GetOrdinal("PIS")) : reader.GetString(reader.GetOrdinal("CPF")),
                        NSR = hasNsr && !reader.IsDBNull(reader.GetOrdinal("NSR")) ? reader.GetString(reader.GetOrdinal("NSR")) : "",
                        NumREP = hasNumRep && !reader.IsDBNull(reader.GetOrdinal("NumRep")) ? reader.GetString(reader.GetOrdinal("NumRep")) : "",
                        DtMarcacao = reader.GetString(reader.GetOrdinal("DataMarcacao")),
                        HrMarcacao = reader.GetString(reader.GetOrdinal("HoraMarcacao")),
                        TimeZone = hasTimeZone && !reader.IsDBNull(reader.GetOrdinal("TimeZone")) ? reader.GetString(reader.GetOrdinal("TimeZone")) : ""
                    });
                }

                // Same filter as the SQL Server path, written as one expression: null keeps every
                // mark, and otherwise marks at or after AfdLastDate minus two minutes are kept.
                var filtro = ConfigService.Instance.Config.DatabaseInfo?.AfdLastDate;
                lista = lista
                    .OrderBy(r => DateTime.ParseExact($"{r.DtMarcacao} {r.HrMarcacao}", "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture))
                    .Where(r => filtro == null || DateTime.ParseExact($"{r.DtMarcacao} {r.HrMarcacao}", "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) >= filtro.Value.AddMinutes(-2))
                    .ToList();

                return ResultService<List<DatabaseAfdIntegModel>?>.Success(lista);
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                return ResultService<List<DatabaseAfdIntegModel>?>.Failure(ex.Message);
            }
        }

        /// <summary>
        /// Sends employee rows to the DbEmployee endpoint in blocks of 1000, with the same
        /// connection check and reader choice as the time-mark sync. No progress is saved between
        /// blocks. A rejected block stops the run with earlier blocks already posted, and a rerun
        /// posts all rows again.
        /// </summary>
        public static async Task<ResultService> EmpSyncDatabase(string conn, string query, int dbtype)
        {
            try
            {
                if (!SqlDbTestConnection(conn, dbtype, 1))
                    return ResultService.Failure("Falha ao conectar no banco de dados!");

                ResultService<List<DatabaseEmpIntegModel>?> dbSync = new();

                if (dbtype == 0)
                {
                    dbSync = EmpExecQuerySql(conn, query);
                }
                else
                {
                    dbSync = EmpExecQueryOracle(conn, query);
                }

                if (!dbSync.IsSuccess || dbSync.Value == null) return ResultService.Failure(dbSync.ErrorMessage);


                // One client is created for the whole loop and disposed when the method returns.
                var options = new RestClientOptions(Helpers.Constants.EndpointV2);
                
                using var client = new RestClient(options);
                // The index steps by 1000 instead of counting blocks. For 2500 rows, i takes the
                // values 0, 1000 and 2000, and the last block holds 500. An empty list skips the
                // loop and returns success.
                for (int i = 0; i < dbSync.Value.Count; i += 1000)
                {
                    var request = new RestRequest("api/zenroza/DbEmployee");
                    request.AddHeader("AUTH-TOKEN", ConfigService.Instance.Config.Token);

                    request.AddBody(dbSync.Value.Skip(i).Take(1000)); // bloco de 1000

                    var response = await client.PostAsync(request);

                    // The first non-success status ends the method, and later blocks are not sent.
                    if (!response.IsSuccessStatusCode) return ResultService.Failure(request.ToString());
                }

                return ResultService.Success();
            }
            catch(Exception ex)
            {
                SentrySdk.CaptureException(ex);
                return ResultService.Failure(ex.Message);
            }
        }

        /// <summary>
        /// Reads employees from SQL Server. FirstName, LastName, FullName, Email and EmployerVAT
        /// are required and read with GetString, so a NULL in any of them throws into the catch.
        /// Every other column is optional and becomes null when absent or NULL. ActivateApp,
        /// NeedAttendance, ManagerRestricted and OnlyAttendance are read as booleans,
        /// AdmissionDate, TerminationDate and BirthDate as dates, and StatusEmployeeID as int, so
        /// those database types must match.
        /// </summary>
        private static ResultService<List<DatabaseEmpIntegModel>?> EmpExecQuerySql(string conn, string query)
        {
            try
            {
                using var connection = new SqlConnection(conn);
                connection.Open();
                using var cmd = new SqlCommand(query, connection);
                using var dr = cmd.ExecuteReader();

                if (!dr.HasRows)
                    return ResultService<List<DatabaseEmpIntegModel>?>.Failure("Não foi encontrada linhas para processamento.");

                var hasFirstName = ExistColumn(dr, "FirstName");
                var hasLastName = ExistColumn(dr, "LastName");
                var hasFullName = ExistColumn(dr, "FullName");
                var hasEmail = ExistColumn(dr, "Email");
                var hasEmployerVAT = ExistColumn(dr, "EmployerVAT");

                // EmployerVAT is required here, while the Oracle reader requires EmployerImportRef
                // instead.
                if (!hasFirstName || !hasLastName || !hasFullName || !hasEmail || !hasEmployerVAT) return ResultService<List<DatabaseEmpIntegModel>?>.Failure("Não possui colunas obrigatórias.");


                var lista = new List<DatabaseEmpIntegModel?>();
                while (dr.Read())
                {
                    // Optional columns are checked with ExistColumn inside the loop, so the schema
                    // is searched again for each optional field of each row. The required flags
                    // above are computed once.
                    lista.Add(new DatabaseEmpIntegModel
                    {
                        FirstName = dr.GetString(dr.GetOrdinal("FirstName")),
                        LastName = dr.GetString(dr.GetOrdinal("LastName")),

                        MiddleName = ExistColumn(dr, "MiddleName") && !dr.IsDBNull(dr.GetOrdinal("MiddleName")) ? dr.GetString(dr.GetOrdinal("MiddleName")) : null,
                        NickName = ExistColumn(dr, "NickName") && !dr.IsDBNull(dr.GetOrdinal("NickName")) ? dr.GetString(dr.GetOrdinal("NickName")) : null,
                        ActivateApp = ExistColumn(dr, "ActivateApp") && !dr.IsDBNull(dr.GetOrdinal("ActivateApp")) ? dr.GetBoolean(dr.GetOrdinal("ActivateApp")) : null,

                        EmployeeNumber = ExistColumn(dr, "EmployeeNumber") && !dr.IsDBNull(dr.GetOrdinal("EmployeeNumber")) ? dr.GetString(dr.GetOrdinal("EmployeeNumber")) : null,
                        FullName = dr.GetString(dr.GetOrdinal("FullName")),
                        ManagerNumber = ExistColumn(dr, "ManagerNumber") && !dr.IsDBNull(dr.GetOrdinal("ManagerNumber")) ? dr.GetString(dr.GetOrdinal("ManagerNumber")) : null,
                        ManagerFullName = ExistColumn(dr, "ManagerFullName") && !dr.IsDBNull(dr.GetOrdinal("ManagerFullName")) ? dr.GetString(dr.GetOrdinal("ManagerFullName")) : null,
                        Email = dr.GetString(dr.GetOrdinal("Email")),

                        EmployerImportRef = ExistColumn(dr, "EmployerImportRef") && !dr.IsDBNull(dr.GetOrdinal("EmployerImportRef")) ? dr.GetString(dr.GetOrdinal("EmployerImportRef")) : null,
                        EmployerVAT = dr.GetString(dr.GetOrdinal("EmployerVAT")),
                        EmployerName = ExistColumn(dr, "EmployerName") && !dr.IsDBNull(dr.GetOrdinal("EmployerName")) ? dr.GetString(dr.GetOrdinal("EmployerName")) : null,

                        NeedAttendance = ExistColumn(dr, "NeedAttendance") && !dr.IsDBNull(dr.GetOrdinal("NeedAttendance")) ? dr.GetBoolean(dr.GetOrdinal("NeedAttendance")) : null,
                        Department = ExistColumn(dr, "Department") && !dr.IsDBNull(dr.GetOrdinal("Department")) ? dr.GetString(dr.GetOrdinal("Department")) : null,
                        AttendanceRule = ExistColumn(dr, "AttendanceRule") && !dr.IsDBNull(dr.GetOrdinal("AttendanceRule")) ? dr.GetString(dr.GetOrdinal("AttendanceRule")) : null,
                        LocalHoliday = ExistColumn(dr, "LocalHoliday") && !dr.IsDBNull(dr.GetOrdinal("LocalHoliday")) ? dr.GetString(dr.GetOrdinal("LocalHoliday")) : null,
                        AccessLevel = ExistColumn(dr, "AccessLevel") && !dr.IsDBNull(dr.GetOrdinal("AccessLevel")) ? dr.GetString(dr.GetOrdinal("AccessLevel")) : null,
                        ManagerRestricted = ExistColumn(dr, "ManagerRestricted") && !dr.IsDBNull(dr.GetOrdinal("ManagerRestricted")) ? dr.GetBoolean(dr.GetOrdinal("ManagerRestricted")) : null,
                        LicenseType = ExistColumn(dr, "LicenseType") && !dr.IsDBNull(dr.GetOrdinal("LicenseType")) ? dr.GetString(dr.GetOrdinal("LicenseType")) : null,
                        TimeZone = ExistColumn(dr, "TimeZone") && !dr.IsDBNull(dr.GetOrdinal("TimeZone")) ? dr.GetString(dr.GetOrdinal("TimeZone")) : null,
                        OnlyAttendance = ExistColumn(dr, "OnlyAttendance") && !dr.IsDBNull(dr.GetOrdinal("OnlyAttendance")) ? dr.GetBoolean(dr.GetOrdinal("OnlyAttendance")) : null,

                        AdmissionDate = ExistColumn(dr, "AdmissionDate") && !dr.IsDBNull(dr.GetOrdinal("AdmissionDate")) ? dr.GetDateTime(dr.GetOrdinal("AdmissionDate")) : null,
                        StatusEmployeeID = ExistColumn(dr, "StatusEmployeeID") && !dr.IsDBNull(dr.GetOrdinal("StatusEmployeeID")) ? dr.GetInt32(dr.GetOrdinal("StatusEmployeeID")) : null,
                        TerminationDate = ExistColumn(dr, "TerminationDate") && !dr.IsDBNull(dr.GetOrdinal("TerminationDate")) ? dr.GetDateTime(dr.GetOrdinal("TerminationDate")) : null,

                        PersonalDocument = ExistColumn(dr, "PersonalDocument") && !dr.IsDBNull(dr.GetOrdinal("PersonalDocument")) ? dr.GetString(dr.GetOrdinal("PersonalDocument")) : null,
                        SocialSecurity = ExistColumn(dr, "SocialSecurity") && !dr.IsDBNull(dr.GetOrdinal("SocialSecurity")) ? dr.GetString(dr.GetOrdinal("SocialSecurity")) : null,
                        WorkDocument = ExistColumn(dr, "WorkDocument") && !dr.IsDBNull(dr.GetOrdinal("WorkDocument")) ? dr.GetString(dr.GetOrdinal("WorkDocument")) : null,
                        Gender = ExistColumn(dr, "Gender") && !dr.IsDBNull(dr.GetOrdinal("Gender")) ? dr.GetString(dr.GetOrdinal("Gender")) : null,
                        JobTitle = ExistColumn(dr, "JobTitle") && !dr.IsDBNull(dr.GetOrdinal("JobTitle")) ? dr.GetString(dr.GetOrdinal("JobTitle")) : null,
                        BirthDate = ExistColumn(dr, "BirthDate") && !dr.IsDBNull(dr.GetOrdinal("BirthDate")) ? dr.GetDateTime(dr.GetOrdinal("BirthDate")) : null,

                        PhoneNumber = ExistColumn(dr, "PhoneNumber") && !dr.IsDBNull(dr.GetOrdinal("PhoneNumber")) ? dr.GetString(dr.GetOrdinal("PhoneNumber")) : null,
                        MobileNumber = ExistColumn(dr, "MobileNumber") && !dr.IsDBNull(dr.GetOrdinal("MobileNumber")) ? dr.GetString(dr.GetOrdinal("MobileNumber")) : null,
                        Address1 = ExistColumn(dr, "Address1") && !dr.IsDBNull(dr.GetOrdinal("Address1")) ? dr.GetString(dr.GetOrdinal("Address1")) : null,
                        Address2 = ExistColumn(dr, "Address2") && !dr.IsDBNull(dr.GetOrdinal("Address2")) ? dr.GetString(dr.GetOrdinal("Address2")) : null,
                        AddressNumber = ExistColumn(dr, "AddressNumber") && !dr.IsDBNull(dr.GetOrdinal("AddressNumber")) ? dr.GetString(dr.GetOrdinal("AddressNumber")) : null,
                        Region = ExistColumn(dr, "Region") && !dr.IsDBNull(dr.GetOrdinal("Region")) ? dr.GetString(dr.GetOrdinal("Region")) : null,
                        City = ExistColumn(dr, "City") && !dr.IsDBNull(dr.GetOrdinal("City")) ? dr.GetString(dr.GetOrdinal("City")) : null,
                        State = ExistColumn(dr, "State") && !dr.IsDBNull(dr.GetOrdinal("State")) ? dr.GetString(dr.GetOrdinal("State")) : null,
                        ZipCode = ExistColumn(dr, "ZipCode") && !dr.IsDBNull(dr.GetOrdinal("ZipCode")) ? dr.GetString(dr.GetOrdinal("ZipCode")) : null,
                        Country = ExistColumn(dr, "Country") && !dr.IsDBNull(dr.GetOrdinal("Country")) ? dr.GetString(dr.GetOrdinal("Country")) : null
                    });
                }

                // Returns every row in reader order; unlike the time-mark readers, there is no
                // sorting or filtering.
                return ResultService<List<DatabaseEmpIntegModel>?>.Success(lista);
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                return ResultService<List<DatabaseEmpIntegModel>?>.Failure(ex.Message);
            }
        }

        /// <summary>
        /// Reads employees from Oracle with a narrower mapping than the SQL Server reader. Only the
        /// five required columns and four optional ones are read, and optional values default to ""
        /// or false rather than null. Other model properties are left unset.
        /// </summary>
        private static ResultService<List<DatabaseEmpIntegModel>?> EmpExecQueryOracle(string conn, string query)
        {
            try
            {
                var lista = new List<DatabaseEmpIntegModel?>();

                using var connection = new OracleConnection(conn);
                connection.Open();
                using var command = new OracleCommand(query, connection);
                using var reader = command.ExecuteReader();

                if(!reader.HasRows) 
                    return ResultService<List<DatabaseEmpIntegModel>?>.Failure("Não foi encontrada linhas para processamento.");

                var hasFirstName = ExistColumn(reader, "FirstName");
                var hasLastName = ExistColumn(reader, "LastName");
                var hasFullName = ExistColumn(reader, "FullName");
                var hasEmail = ExistColumn(reader, "Email");
                var hasEmployerImportRef = ExistColumn(reader, "EmployerImportRef");

                // EmployerImportRef takes the place of EmployerVAT as the fifth required column in
                // this reader.
                if (!hasFirstName || !hasLastName || !hasFullName || !hasEmail || !hasEmployerImportRef) return ResultService<List<DatabaseEmpIntegModel>?>.Failure("Não possui colunas obrigatórias.");

                while (reader.Read())
                {
                    // ActivateApp falls back to false and the optional text fields to "". An
                    // absent column therefore reaches the endpoint looking the same as a false or
                    // empty database value.
                    lista.Add(new DatabaseEmpIntegModel
                    {
                        // Campos principais (sempre presentes)
                        FirstName = reader.GetString(reader.GetOrdinal("FirstName")),
                        LastName = reader.GetString(reader.GetOrdinal("LastName")),
                        FullName = reader.GetString(reader.GetOrdinal("FullName")),
                        Email = reader.GetString(reader.GetOrdinal("Email")),
                        EmployerImportRef = reader.GetString(reader.GetOrdinal("EmployerImportRef")),

                        // Campos opcionais
                        EmployeeNumber = ExistColumn(reader, "EmployeeNumber") && !reader.IsDBNull(reader.GetOrdinal("EmployeeNumber")) ? reader.GetString(reader.GetOrdinal("EmployeeNumber")) : "",
                        ActivateApp = (ExistColumn(reader, "ActivateApp") && !reader.IsDBNull(reader.GetOrdinal("ActivateApp")) ? reader.GetBoolean(reader.GetOrdinal("ActivateApp")) : false),
                        PersonalDocument = ExistColumn(reader, "PersonalDocument") && !reader.IsDBNull(reader.GetOrdinal("PersonalDocument")) ? reader.GetString(reader.GetOrdinal("PersonalDocument")) : "",
                        SocialSecurity = ExistColumn(reader, "SocialSecurity") && !reader.IsDBNull(reader.GetOrdinal("SocialSecurity")) ? reader.GetString(reader.GetOrdinal("SocialSecurity")) : ""
                    });
                }

                return ResultService<List<DatabaseEmpIntegModel>?>.Success(lista);
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                return ResultService<List<DatabaseEmpIntegModel>?>.Failure(ex.Message);
            }
        }

        /// <summary>
        /// Sends allowance rows to the DbJustifation endpoint in blocks of 1000. It has the same
        /// shape as EmpSyncDatabase and saves no progress, so a rerun posts every row the query
        /// returns.
        /// </summary>
        public static async Task<ResultService> JustSyncDatabase(string conn, string query, int dbtype)
        {
            try
            {
                if (!SqlDbTestConnection(conn, dbtype, 1))
                    return ResultService.Failure("Falha ao conectar no banco de dados!");

                ResultService<List<DatabaseJustIntegModel>?> dbSync = new();

                if (dbtype == 0)
                {
                    dbSync = JustExecQuerySql(conn, query);
                }
                else
                {
                    dbSync = JustExecQueryOracle(conn, query);
                }

                if (!dbSync.IsSuccess || dbSync.Value == null) return ResultService.Failure(dbSync.ErrorMessage);

                var options = new RestClientOptions(Helpers.Constants.EndpointV2);

                using var client = new RestClient(options);
                // Same stepping as the employee sync: 1500 rows give two blocks, starting at 0 and
                // 1000, with 1000 and 500 rows.
                for (int i = 0; i < dbSync.Value.Count; i += 1000)
                {
                    var request = new RestRequest("api/zenroza/DbJustifation");
                    request.AddHeader("AUTH-TOKEN", ConfigService.Instance.Config.Token);

                    request.AddBody(dbSync.Value.Skip(i).Take(1000)); // bloco de 1000

                    var response = await client.PostAsync(request);

                    if (!response.IsSuccessStatusCode) 
                        return ResultService.Failure(request.ToString());
                }

                return ResultService.Success();

            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                return ResultService.Failure(ex.Message);
            }
        }

        /// <summary>
        /// Reads allowances from SQL Server. EmployeeNumber, FromDate and ToDate are required.
        /// FromDate and ToDate go through GetDateTime, so they must be date columns, and a NULL in
        /// any required column throws into the catch. EmployerImportRef, AllowanceTypeCode,
        /// AllowanceHours and AllowanceNote are optional, read as text, and become "" when absent
        /// or NULL.
        /// </summary>
        private static ResultService<List<DatabaseJustIntegModel>?> JustExecQuerySql(string conn, string query)
        {
            try
            {
                using var connection = new SqlConnection(conn);
                connection.Open();
                using var cmd = new SqlCommand(query, connection);
                using var dr = cmd.ExecuteReader();

                if (!dr.HasRows)
                    return ResultService<List<DatabaseJustIntegModel>?>.Failure("Não foi encontrada linhas para processamento.");

                var hasEmployeeNumber = ExistColumn(dr, "EmployeeNumber");
                var hasFromDate = ExistColumn(dr, "FromDate");
                var hasToDate = ExistColumn(dr, "ToDate");

                // Only the three required columns are checked up front; optional ones are looked
                // up for each row inside the loop.
                if (!hasEmployeeNumber || !hasFromDate || !hasToDate) return ResultService<List<DatabaseJustIntegModel>?>.Failure("Não possui colunas obrigatórias.");


                var lista = new List<DatabaseJustIntegModel?>();
                while (dr.Read())
                {
                    lista.Add(new DatabaseJustIntegModel
                    {
                        EmployeeNumber = dr.GetString(dr.GetOrdinal("EmployeeNumber")),
                        EmployerImportRef = ExistColumn(dr, "EmployerImportRef") && !dr.IsDBNull(dr.GetOrdinal("EmployerImportRef")) ? dr.GetString(dr.GetOrdinal("EmployerImportRef")) : "",
                        FromDate = dr.GetDateTime(dr.GetOrdinal("FromDate")),
                        ToDate = dr.GetDateTime(dr.GetOrdinal("ToDate")),
                        AllowanceTypeCode = ExistColumn(dr, "AllowanceTypeCode") && !dr.IsDBNull(dr.GetOrdinal("AllowanceTypeCode")) ? dr.GetString(dr.GetOrdinal("AllowanceTypeCode")) : "",
                        AllowanceHours = ExistColumn(dr, "AllowanceHours") && !dr.IsDBNull(dr.GetOrdinal("AllowanceHours")) ? dr.GetString(dr.GetOrdinal("AllowanceHours")) : "",
                        AllowanceNote = ExistColumn(dr, "AllowanceNote") && !dr.IsDBNull(dr.GetOrdinal("AllowanceNote")) ? dr.GetString(dr.GetOrdinal("AllowanceNote")) : "",
                    });
                }

                // Rows are returned in reader order, without filtering.
                return ResultService<List<DatabaseJustIntegModel>?>.Success(lista);
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                return ResultService<List<DatabaseJustIntegModel>?>.Failure(ex.Message);
            }

        }

        /// <summary>
        /// Oracle counterpart of JustExecQuerySql, with the same required columns, column types and
        /// "" defaults.
        /// </summary>
        private static ResultService<List<DatabaseJustIntegModel>?> JustExecQueryOracle(string conn, string query)
        {
            try
            {
                var lista = new List<DatabaseJustIntegModel?>();

                using var connection = new OracleConnection(conn);
                connection.Open();
                using var command = new OracleCommand(query, connection);
                using var reader = command.ExecuteReader();
                
                if (!reader.HasRows)
                    return ResultService<List<DatabaseJustIntegModel>?>.Failure("Não foi encontrada linhas para processamento.");

                var hasEmployeeNumber = ExistColumn(reader, "EmployeeNumber");
                var hasFromDate = ExistColumn(reader, "FromDate");
                var hasToDate = ExistColumn(reader, "ToDate");

                if (!hasEmployeeNumber || !hasFromDate || !hasToDate) return ResultService<List<DatabaseJustIntegModel>?>.Failure("Não possui colunas obrigatórias.");

                while (reader.Read())
                {
                    lista.Add(new DatabaseJustIntegModel
                    {
                        EmployeeNumber = reader.GetString(reader.GetOrdinal("EmployeeNumber")),
                        EmployerImportRef = ExistColumn(reader, "EmployerImportRef") && !reader.IsDBNull(reader.GetOrdinal("EmployerImportRef")) ? reader.GetString(reader.GetOrdinal("EmployerImportRef")) : "",
                        FromDate = reader.GetDateTime(reader.GetOrdinal("FromDate")),
                        ToDate = reader.GetDateTime(reader.GetOrdinal("ToDate")),
                        AllowanceTypeCode = ExistColumn(reader, "AllowanceTypeCode") && !reader.IsDBNull(reader.GetOrdinal("AllowanceTypeCode")) ? reader.GetString(reader.GetOrdinal("AllowanceTypeCode")) : "",
                        AllowanceHours = ExistColumn(reader, "AllowanceHours") && !reader.IsDBNull(reader.GetOrdinal("AllowanceHours")) ? reader.GetString(reader.GetOrdinal("AllowanceHours")) : "",
                        AllowanceNote = ExistColumn(reader, "AllowanceNote") && !reader.IsDBNull(reader.GetOrdinal("AllowanceNote")) ? reader.GetString(reader.GetOrdinal("AllowanceNote")) : "",
                    });
                }

                return ResultService<List<DatabaseJustIntegModel>?>.Success(lista);
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                return ResultService<List<DatabaseJustIntegModel>?>.Failure(ex.Message);
            }
        }

        /// <summary>
        /// Looks the name up in the reader's schema table, comparing without regard to case, so
        /// "pis" matches a PIS column. A new schema table is requested on each call, which happens
        /// once per optional field per row in the employee reader.
        /// </summary>
        static bool ExistColumn(SqlDataReader dataReader, string columnName)
        {
            return dataReader.GetSchemaTable().Rows.Cast<System.Data.DataRow>().Any(row => row["ColumnName"].ToString().Equals(columnName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Walks the result's field names by index with the same comparison that ignores case. It
        /// returns false when the result has no fields.
        /// </summary>
        static bool ExistColumn(OracleDataReader dataReader, string columnName)
        {
            for (int i = 0; i < dataReader.FieldCount; i++)
            {
                if (dataReader.GetName(i).Equals(columnName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
