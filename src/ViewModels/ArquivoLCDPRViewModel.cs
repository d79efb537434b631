/*
 * Loads a pipe-delimited LCDPR text file into typed, editable record collections, recomputes
 * running balances when bookkeeping amounts change, and writes the records back out. The
 * constructor reads each non-blank line, picks a record class by its first cell, and hands that
 * class the split cell array. Each record's properties index into that array, so Salva, which
 * rebuilds lines from the same arrays, writes out whatever was changed through the properties.
 * Changing a Q100 entry or exit through its setter calls calcula. calcula redoes the Q100 running
 * balances, the monthly Q200 totals built from Q100 dates, and then the Q200 running balances.
 * Errors in loading or saving are reported through the view service instead of being thrown to the
 * caller.
 */
using GRBase.viewModel;
using GRBase.Interfaces;
using Presentation.Infra.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Infra.TypeExtension;

namespace SOLLANEX.ViewModels
{
    /// <summary>
    /// View model holding one collection per record kind; Registros0040 also holds 0045 lines as
    /// the Registro0045 subclass. The collection properties have no setters, so the instances
    /// created in the constructor never change, though their contents can.
    /// </summary>
    public class ArquivoLCDPRViewModel : VmBase
    {
        /// <summary>
        /// Set once in the constructor; after loading, the file is not read again.
        /// </summary>
        public string NomeDoArquivoDeEntrada { get; }

        /// <summary>
        /// Used by the constructor and Salva to report errors and messages and to switch the
        /// cursor.
        /// </summary>
        readonly IViewServices view;

        string nomeDoArquivoDeSaida;

        /// <summary>
        /// Output path used by Salva; the constructor never assigns it, so it stays null until set.
        /// The setter raises no notification when the new text is ordinally equal to the old.
        /// </summary>
        public string NomeDoArquivoDeSaida
        {
            get => nomeDoArquivoDeSaida;
            set
            {
                if (string.Equals(nomeDoArquivoDeSaida, value, StringComparison.Ordinal))
                {
                    return;
                }

                nomeDoArquivoDeSaida = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Every collection is created before parsing starts, so the switch below can add to it.
        /// The single-line kinds (0000, 0010, 0030, 9999) still use a collection, and Salva takes
        /// only the first item of each.
        /// </summary>
        public ExtendedObservableCollection<Registro0000> Registros0000 { get; }
        public ExtendedObservableCollection<Registro0010> Registros0010 { get; }
        public ExtendedObservableCollection<Registro0030> Registros0030 { get; }
        public ExtendedObservableCollection<Registro0040> Registros0040 { get; }
        public ExtendedObservableCollection<Registro0050> Registros0050 { get; }
        public ExtendedObservableCollection<RegistroQ100> RegistrosQ100 { get; }
        public ExtendedObservableCollection<RegistroQ200> RegistrosQ200 { get; }
        public ExtendedObservableCollection<Registro9999> Registros9999 { get; }

        /// <summary>
        /// Parses eagerly, so a constructed instance already holds every recognized record. Parsing
        /// stops at the first exception, which is shown through view. Records read before the
        /// failure stay in their collections, and the object is still returned.
        /// </summary>
        public ArquivoLCDPRViewModel(IViewServices view, string nomeDoArquivoDeEntrada)
        {
            Registros0000 = new ExtendedObservableCollection<Registro0000>();
            Registros0010 = new ExtendedObservableCollection<Registro0010>();
            Registros0030 = new ExtendedObservableCollection<Registro0030>();
            Registros0040 = new ExtendedObservableCollection<Registro0040>();
            Registros0050 = new ExtendedObservableCollection<Registro0050>();
            RegistrosQ100 = new ExtendedObservableCollection<RegistroQ100>();
            RegistrosQ200 = new ExtendedObservableCollection<RegistroQ200>();
            Registros9999 = new ExtendedObservableCollection<Registro9999>();
            this.view = view;
            NomeDoArquivoDeEntrada = nomeDoArquivoDeEntrada;

            try
            {
                const char Separador = '|';
                // Counts non-blank lines, starting at 1. It is incremented before the switch, so a
                // line with an unrecognized type still uses up a number. Sequencia is therefore a
                // position among non-blank lines, not among stored records.
                var sequencia = 0;
                // File.ReadLines streams the file lazily, so a read error can surface partway
                // through the loop; the catch below handles it.
                foreach (var linha in File.ReadLines(nomeDoArquivoDeEntrada))
                {
                    // Blank or whitespace-only lines are skipped without consuming a sequence
                    // number.
                    if (string.IsNullOrWhiteSpace(linha))
                    {
                        continue;
                    }
                    sequencia++;
                    // The array from Split is handed to the record unchanged and becomes its
                    // Registro; cell 0 is the record type. A line ending in a separator yields an
                    // extra empty last cell. Salva drops that cell because it writes only fixed
                    // indexes.
                    var celulas = linha.Split(Separador);

                    // The match is exact and case-sensitive. Any other first cell, including a
                    // type preceded by spaces, falls to default and is dropped, so Salva never
                    // writes it.
                    switch (celulas[0])
                    {
                        case "0000":
                            Registros0000.AddItem(new Registro0000(celulas, sequencia));
                            break;
                        case "0010":
                            Registros0010.AddItem(new Registro0010(celulas, sequencia));
                            break;
                        case "0030":
                            Registros0030.AddItem(new Registro0030(celulas, sequencia));
                            break;
                        case "0040":
                            Registros0040.AddItem(new Registro0040(celulas, sequencia));
                            break;
                        // 0045 lines go into the 0040 collection as Registro0045, so both kinds
                        // keep their relative file order in one list. Salva later tells them apart
                        // by cell 0.
                        case "0045":
                            Registros0040.AddItem(new Registro0045(celulas, sequencia));
                            break;
                        case "0050":
                            Registros0050.AddItem(new Registro0050(celulas, sequencia));
                            break;
                        case "Q100":
                            // Only Q100 records get a reference back to this view model; their
                            // entry and exit setters use it to call calcula.
                            RegistrosQ100.AddItem(new RegistroQ100(celulas, sequencia, this));
                            break;
                        case "Q200":
                            RegistrosQ200.AddItem(new RegistroQ200(celulas, sequencia));
                            break;
                        case "9999":
                            // Registro9999's constructor overwrites its count cell with sequencia.
                            Registros9999.AddItem(new Registro9999(celulas, sequencia));
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is shown here and not rethrown. This includes a missing file, and
                // the index error Registro9999's constructor raises on a 9999 line with fewer than
                // seven cells. A caller cannot tell from construction alone that loading stopped
                // early.
                view.ShowError(ex);
            }
            finally
            {
                // Restores the default cursor whether parsing finished or failed.
                view.ShowDefaultCursor();
            }
        }

        /// <summary>
        /// Rebuilds the whole file from the in-memory cell arrays and writes it to
        /// NomeDoArquivoDeSaida. Returns true after a completed write and false if any step threw.
        /// Every line is assembled before the output file is touched, so a missing required record
        /// or a short cell array leaves an existing output file as it was.
        /// </summary>
        public bool Salva()
        {
            // Output lines in write order. The local functions below fill it, and it is written
            // only after all of them have succeeded.
            var saida = new List<string>();
            // Each local function copies a fixed set of cell indexes from the stored arrays and
            // joins them with '|'. Cells past the last index read are not written. An array
            // shorter than expected throws IndexOutOfRangeException, which Salva's catch turns
            // into an error message and a false return.
            void geraRegistro0000()
            {
                // For 0000, 0010, 0030 and 9999, only the first item in the collection is written
                // and any others are ignored. An empty collection throws with a message naming the
                // missing kind, which aborts the whole save.
                var registro = Registros0000.FirstOrDefault() ?? throw new Exception("Registro 0000 não encontrado!");
                var celulas = registro.Registro;
                var TipoDeRegistro = celulas[0];
                var TipoDeArquivo = celulas[1];
                var Versao = celulas[2];
                var CpfDoDeclarante = celulas[3];
                var NomeDoDeclarante = celulas[4];
                var TipoDePeriodo = celulas[5];
                var Situacao = celulas[6];
                var DataDaSituacaoEspecial = celulas[7];
                var DataInicial = celulas[8];
                var DataFinal = celulas[9];
                saida.Add(TipoDeRegistro + "|" + TipoDeArquivo + "|" + Versao + "|" + CpfDoDeclarante + "|" + NomeDoDeclarante + "|" + TipoDePeriodo + "|" + Situacao + "|" + DataDaSituacaoEspecial + "|" + DataInicial + "|" + DataFinal);
            }
            void geraRegistro0010()
            {
                var registro = Registros0010.FirstOrDefault() ?? throw new Exception("Registro 0010 não encontrado!");
                var celulas = registro.Registro;
                var TipoDeRegistro = celulas[0];
                var FormaDeApuracao = celulas[1];
                saida.Add(TipoDeRegistro + "|" + FormaDeApuracao);
            }
            void geraRegistro0030()
            {
                var registro = Registros0030.FirstOrDefault() ?? throw new Exception("Registro 0030 não encontrado!");
                var celulas = registro.Registro;
                var TipoDeRegistro = celulas[0];
                var Endereco = celulas[1];
                var Numero = celulas[2];
                var Complemento = celulas[3];
                var Bairro = celulas[4];
                var UF = celulas[5];
                var CodigoDoMunicipio = celulas[6];
                var Cep = celulas[7];
                var Telefone = celulas[8];
                var Email = celulas[9];
                saida.Add(TipoDeRegistro + "|" + Endereco + "|" + Numero + "|" + Complemento + "|" + Bairro + "|" + UF + "|" + CodigoDoMunicipio + "|" + Cep + "|" + Telefone + "|" + Email);
            }
            // Walks the mixed 0040/0045 collection in stored order. The type is taken from cell 0,
            // not from the object's class, and it selects which cell layout is written.
            void geraRegistro0040()
            {
                foreach (Registro0040 registro in Registros0040)
                {
                    var celulas = registro.Registro;
                    var TipoDeRegistro = celulas[0];
                    var IdMovel = celulas[1];
                    // An 0040 line writes cells 0 to 16, seventeen fields in all.
                    if (TipoDeRegistro == "0040")
                    {
                        var Pais = celulas[2];
                        var Moeda = celulas[3];
                        var Itr = celulas[4];
                        var Caepf = celulas[5];
                        var InscricaoEstadual = celulas[6];
                        var NomeDoImovel = celulas[7];
                        var Endereco = celulas[8];
                        var Numero = celulas[9];
                        var Complemento = celulas[10];
                        var Bairro = celulas[11];
                        var UF = celulas[12];
                        var CodigoDoMunicipio = celulas[13];
                        var Cep = celulas[14];
                        var TipoDeExploracao = celulas[15];
                        var Participacao = celulas[16];
                        saida.Add(TipoDeRegistro + "|" + IdMovel + "|" + Pais + "|" + Moeda + "|" + Itr + "|" + Caepf + "|" + InscricaoEstadual + "|" + NomeDoImovel + "|" + Endereco + "|" + Numero + "|" + Complemento + "|" + Bairro + "|" + UF + "|" + CodigoDoMunicipio + "|" + Cep + "|" + TipoDeExploracao + "|" + Participacao);
                    }
                    else
                    {
                        // Lines the constructor loaded reach this branch only as 0045; they write
                        // cells 0 to 5.
                        var TipoDeContraparte = celulas[2];
                        var CnpjCpfDaContraparte = celulas[3];
                        var NomeDaContraparte = celulas[4];
                        var Participacao = celulas[5];
                        saida.Add(TipoDeRegistro + "|" + IdMovel + "|" + TipoDeContraparte + "|" + CnpjCpfDaContraparte + "|" + NomeDaContraparte + "|" + Participacao);
                    }
                }
            }
            // Every 0050 record is written as cells 0 to 6; an empty collection writes nothing and
            // is not an error.
            void geraRegistro0050()
            {
                foreach (Registro0050 registro in Registros0050)
                {
                    var celulas = registro.Registro;
                    var TipoDeRegistro = celulas[0];
                    var IdContaCorrente = celulas[1];
                    var Pais = celulas[2];
                    var CodigoDeCompensacao = celulas[3];
                    var NomeDoBanco = celulas[4];
                    var NumeroDaAgencia = celulas[5];
                    var NumeroDaConta = celulas[6];
                    saida.Add(TipoDeRegistro + "|" + IdContaCorrente + "|" + Pais + "|" + CodigoDeCompensacao + "|" + NomeDoBanco + "|" + NumeroDaAgencia + "|" + NumeroDaConta);
                }
            }
            // Q100 records are written in collection order as cells 0 to 12.
            void geraRegistroQ100()
            {
                foreach (RegistroQ100 registro in RegistrosQ100)
                {
                    var celulas = registro.Registro;
                    var TipoDeRegistro = celulas[0];
                    var Data = celulas[1];
                    var IdMovel = celulas[2];
                    var IdContaCorrente = celulas[3];
                    var NumeroDoDocumento = celulas[4];
                    var TipoDeDocumento = celulas[5];
                    var Historico = celulas[6];
                    var CnpjCpfClienteFornecedor = celulas[7];
                    var TipoDeLancamento = celulas[8];
                    // Value cells are left-padded with zeros to at least three characters: ""
                    // becomes "000" and "5" becomes "005", while longer values pass unchanged.
                    // This matches the "000" the amount setters store for zero.
                    var ValorEntrada = celulas[9].PadLeft(3, '0');
                    var ValorSaida = celulas[10].PadLeft(3, '0');
                    var ValorSaldo = celulas[11].PadLeft(3, '0');
                    var NaturezaDoSaldo = celulas[12];
                    saida.Add(TipoDeRegistro + "|" + Data + "|" + IdMovel + "|" + IdContaCorrente + "|" + NumeroDoDocumento + "|" + TipoDeDocumento + "|" + Historico + "|" + CnpjCpfClienteFornecedor + "|" + TipoDeLancamento + "|" + ValorEntrada + "|" + ValorSaida + "|" + ValorSaldo + "|" + NaturezaDoSaldo);
                }
            }
            // Q200 records follow the same pattern with cells 0 to 5 and pad their three value
            // cells the same way.
            void geraRegistroQ200()
            {
                foreach (RegistroQ200 registro in RegistrosQ200)
                {
                    var celulas = registro.Registro;
                    var TipoDeRegistro = celulas[0];
                    var AAAAmm = celulas[1];
                    var ValorEntrada = celulas[2].PadLeft(3, '0');
                    var ValorSaida = celulas[3].PadLeft(3, '0');
                    var ValorSaldo = celulas[4].PadLeft(3, '0');
                    var NaturezaFinalDoSaldo = celulas[5];
                    saida.Add(TipoDeRegistro + "|" + AAAAmm + "|" + ValorEntrada + "|" + ValorSaida + "|" + ValorSaldo + "|" + NaturezaFinalDoSaldo);
                }
            }
            // Cell 6 holds whatever the constructor or the QuantidadeTotalDeRegistros setter last
            // put there. It is written as is, not recounted from saida.
            void geraRegistro9999()
            {
                var registro = Registros9999.FirstOrDefault() ?? throw new Exception("Registro 9999 não encontrado!");
                var celulas = registro.Registro;
                var TipoDeRegistro = celulas[0];
                var NomeDoContador = celulas[1];
                var CnpjCpfDoContador = celulas[2];
                var CrcDoContador = celulas[3];
                var EmailDoContador = celulas[4];
                var TelefoneDoContador = celulas[5];
                var QuantidadeTotalDeRegistros = celulas[6];
                saida.Add(TipoDeRegistro + "|" + NomeDoContador + "|" + CnpjCpfDoContador + "|" + CrcDoContador + "|" + EmailDoContador + "|" + TelefoneDoContador + "|" + QuantidadeTotalDeRegistros);

            }
            // The cursor changes and all file work sit inside one try, so the finally restores the
            // default cursor on every path.
            try
            {
                view.ShowWaitCursor();
                geraRegistro0000();
                geraRegistro0010();
                geraRegistro0030();
                geraRegistro0040();
                geraRegistro0050();
                geraRegistroQ100();
                geraRegistroQ200();
                geraRegistro9999();

                view.ShowDefaultCursor();
                // File.OpenWrite opens an existing file without truncating it, so the old file is
                // deleted first; otherwise a shorter new output would leave trailing bytes of the
                // old content. File.Exists returns false for a null path, so an unset output name
                // fails at OpenWrite instead.
                if (File.Exists(NomeDoArquivoDeSaida))
                {
                    File.Delete(NomeDoArquivoDeSaida);
                }
                using (var fs = File.OpenWrite(NomeDoArquivoDeSaida))
                {
                    // Encoding.UTF8 makes the writer emit a UTF-8 byte-order mark before the first
                    // line. WriteLine ends each line with Environment.NewLine.
                    var stw = new StreamWriter(fs, Encoding.UTF8);
                    foreach (var linha in saida)
                    {
                        stw.WriteLine(linha);
                    }
                    // The writer buffers text, so it is flushed before the stream closes; closing
                    // fs alone would lose whatever the writer still holds.
                    stw.Flush();
                    fs.Flush();
                    fs.Close();
                }

                // Reached only after the file was fully written and closed.
                view.ShowInfo("Concluído!");

                return true;
            }
            catch (Exception ex)
            {
                // Errors from assembling or writing are shown and swallowed, so the false return
                // is the caller's only signal. If the failure came after Delete, the previous
                // output file is already gone.
                view.ShowError(ex);
                return false;
            }
            finally
            {
                view.ShowDefaultCursor();
            }
        }

        /// <summary>
        /// Recomputes derived values after a Q100 entry or exit changes. Only those two setters in
        /// RegistroQ100 call it, which a nested class may do with a private member of its outer
        /// class. The steps run in a fixed order because the last one reads the totals the second
        /// one writes. Nothing calls this on load, nor on edits to Q200 values or Q100 dates, so
        /// balances read from the file stay as written until such an edit.
        /// </summary>
        private void calcula()
        {
            // Running balance over Q100 in collection order, starting from zero: each item adds
            // its entry and subtracts its exit. Example: entries 100 and 0 with exits 30 and 200
            // give balances 70 and then -130.
            void calculaSaldosQ100()
            {
                decimal saldo = 0;
                foreach (RegistroQ100 item in RegistrosQ100)
                {
                    saldo = saldo + item.ValorEntrada - item.ValorSaida;
                    // The magnitude goes to ValorSaldo and the sign to NaturezaDoSaldo: 70 gives
                    // 70 with "P", -130 gives 130 with "N", and zero counts as "P". Say the
                    // magnitude is unchanged and the sign flips from P to N. The ValorSaldo setter
                    // then sees an equal value and returns, and the NaturezaDoSaldo setter raises
                    // the ValorSaldo notification instead.
                    item.ValorSaldo = Math.Abs(saldo);
                    item.NaturezaDoSaldo = saldo >= 0 ? "P" : "N";
                }
            }

            // Sums Q100 entries and exits per year and month of Data. Each Q200's entry and exit
            // is then overwritten with the sums for the month in its own cell 1. Q100 items
            // without a date are left out of every total. Example: two dated Q100 items in the
            // same month with entries 100 and 50 give that month's Q200 an entry of 150.
            void calculaEntradasESaidasQ200()
            {
                // GroupBy yields each year and month once, so ToDictionary cannot meet a duplicate
                // key here.
                var somas = RegistrosQ100
                    .Where(r => r.Data.HasValue)
                    .GroupBy(r => new
                    {
                        Ano = r.Data.Value.Year,
                        Mes = r.Data.Value.Month
                    })
                    .Select(grupo => new
                    {
                        grupo.Key.Ano,
                        grupo.Key.Mes,
                        ValorEntrada = grupo.Sum(r => r.ValorEntrada),
                        ValorSaida = grupo.Sum(r => r.ValorSaida)
                    })
                    .ToDictionary(grupo => new
                    {
                        grupo.Ano,
                        grupo.Mes
                    });
                foreach (var registro in RegistrosQ200)
                {
                    // This anonymous type has the same property names, types and order as the
                    // dictionary key. C# therefore treats both as one type with value equality,
                    // and the lookup matches by year and month. Renaming or reordering either set
                    // of properties would make the types differ and stop the lookup compiling.
                    var chave = new
                    {
                        registro.Ano,
                        registro.Mes
                    };
                    // A Q200 month with no dated Q100 items gets zero entries and exits, so totals
                    // read from the file do not survive a recalculation.
                    if (somas.ContainsKey(chave))
                    {
                        var valores = somas[chave];
                        registro.ValorEntrada = valores.ValorEntrada;
                        registro.ValorSaida = valores.ValorSaida;
                    }
                    else
                    {
                        registro.ValorEntrada = 0;
                        registro.ValorSaida = 0;
                    }
                }
            }

            // Running balance over Q200 in collection order, with the same sign rule as Q100. It
            // reads the totals just written, so it must run after calculaEntradasESaidasQ200. The
            // order of items in RegistrosQ200, not their month values, decides how the balance
            // accumulates.
            void calculaSaldosQ200()
            {
                decimal saldo = 0;
                foreach (RegistroQ200 item in RegistrosQ200)
                {
                    saldo = saldo + item.ValorEntrada - item.ValorSaida;
                    item.ValorSaldo = Math.Abs(saldo);
                    item.NaturezaDoSaldo = saldo >= 0 ? "P" : "N";
                }
            }
            calculaSaldosQ100();
            calculaEntradasESaidasQ200();
            calculaSaldosQ200();
        }


        /// <summary>
        /// Typed view over one 0000 line. Registro is the split cell array from the file, and each
        /// property reads or writes one fixed index in it, so edits made here are what Salva
        /// writes. Cell 0, the record type, has no property.
        /// </summary>
        public class Registro0000 : VmBase
        {
            public string[] Registro { get; }

            private int sequencia;
            /// <summary>
            /// 1-based position of the source line among non-blank lines. The setter only updates
            /// the field; it does not touch Registro, and Salva never writes it.
            /// </summary>
            public int Sequencia
            {
                get => sequencia;
                set
                {
                    if (sequencia == value)
                    {
                        return;
                    }
                    sequencia = value;
                    OnPropertyChanged();
                }
            }

            /// <summary>
            /// Setters compare ordinally with the current cell and return early on equality, so
            /// assigning the same text raises no notification. An index beyond the array's length
            /// throws in any of these accessors.
            /// </summary>
            public string TipoDeArquivo
            {
                get => Registro[1];
                set
                {
                    if (string.Equals(TipoDeArquivo, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[1] = value;
                    OnPropertyChanged();
                }
            }
            public string Versao
            {
                get => Registro[2];
                set
                {
                    if (string.Equals(Versao, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[2] = value;
                    OnPropertyChanged();
                }
            }
            public string CpfDoDeclarante
            {
                get => Registro[3];
                set
                {
                    if (string.Equals(CpfDoDeclarante, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[3] = value;
                    OnPropertyChanged();
                }
            }
            public string NomeDoDeclarante
            {
                get => Registro[4];
                set
                {
                    if (string.Equals(NomeDoDeclarante, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[4] = value;
                    OnPropertyChanged();
                }
            }
            public string TipoDePeriodo
            {
                get => Registro[5];
                set
                {
                    if (string.Equals(TipoDePeriodo, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[5] = value;
                    OnPropertyChanged();
                }
            }
            public string Situacao
            {
                get => Registro[6];
                set
                {
                    if (string.Equals(Situacao, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[6] = value;
                    OnPropertyChanged();
                }
            }
            public string DataDaSituacaoEspecial
            {
                get => Registro[7];
                set
                {
                    if (string.Equals(DataDaSituacaoEspecial, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[7] = value;
                    OnPropertyChanged();
                }
            }
            public string DataInicial
            {
                get => Registro[8];
                set
                {
                    if (string.Equals(DataInicial, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[8] = value;
                    OnPropertyChanged();
                }
            }
            public string DataFinal
            {
                get => Registro[9];
                set
                {
                    if (string.Equals(DataFinal, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[9] = value;
                    OnPropertyChanged();
                }
            }
            /// <summary>
            /// Stores the caller's array itself, not a copy, so this record and Salva share the
            /// same cells.
            /// </summary>
            public Registro0000(string[] celulas, int sequencia)
            {
                Registro = celulas;
                Sequencia = sequencia;
            }
        }

        /// <summary>
        /// Single-field record: cell 1 maps to FormaDeApuracao, using the same read-write pattern
        /// as Registro0000.
        /// </summary>
        public class Registro0010 : VmBase
        {
            public string[] Registro { get; }

            private int sequencia;
            public int Sequencia
            {
                get => sequencia;
                set
                {
                    if (sequencia == value)
                    {
                        return;
                    }
                    sequencia = value;
                    OnPropertyChanged();
                }
            }

            public string FormaDeApuracao
            {
                get => Registro[1];
                set
                {
                    if (string.Equals(FormaDeApuracao, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[1] = value;
                    OnPropertyChanged();
                }
            }

            public Registro0010(string[] celulas, int sequencia)
            {
                Registro = celulas;
                Sequencia = sequencia;
            }
        }

        /// <summary>
        /// Record over cells 1 to 9 with the same pattern as Registro0000; Salva writes only the
        /// first one loaded.
        /// </summary>
        public class Registro0030 : VmBase
        {
            public string[] Registro { get; }

            private int sequencia;
            public int Sequencia
            {
                get => sequencia;
                set
                {
                    if (sequencia == value)
                    {
                        return;
                    }
                    sequencia = value;
                    OnPropertyChanged();
                }
            }

            public string Endereco
            {
                get => Registro[1];
                set
                {
                    if (string.Equals(Endereco, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[1] = value;
                    OnPropertyChanged();
                }
            }
            public string Numero
            {
                get => Registro[2];
                set
                {
                    if (string.Equals(Numero, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[2] = value;
                    OnPropertyChanged();
                }
            }
            public string Complemento
            {
                get => Registro[3];
                set
                {
                    if (string.Equals(Complemento, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[3] = value;
                    OnPropertyChanged();
                }
            }
            public string Bairro
            {
                get => Registro[4];
                set
                {
                    if (string.Equals(Bairro, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[4] = value;
                    OnPropertyChanged();
                }
            }
            public string UF
            {
                get => Registro[5];
                set
                {
                    if (string.Equals(UF, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[5] = value;
                    OnPropertyChanged();
                }
            }
            public string CodigoDoMunicipio
            {
                get => Registro[6];
                set
                {
                    if (string.Equals(CodigoDoMunicipio, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[6] = value;
                    OnPropertyChanged();
                }
            }
            public string Cep
            {
                get => Registro[7];
                set
                {
                    if (string.Equals(Cep, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[7] = value;
                    OnPropertyChanged();
                }
            }
            public string Telefone
            {
                get => Registro[8];
                set
                {
                    if (string.Equals(Telefone, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[8] = value;
                    OnPropertyChanged();
                }
            }
            public string Email
            {
                get => Registro[9];
                set
                {
                    if (string.Equals(Email, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[9] = value;
                    OnPropertyChanged();
                }
            }

            public Registro0030(string[] celulas, int sequencia)
            {
                Registro = celulas;
                Sequencia = sequencia;
            }
        }

        /// <summary>
        /// Read-only view over an 0040 line, and base class for Registro0045 so both kinds can
        /// share Registros0040. Every member is virtual, so the subclass can map the same names to
        /// its own cell layout and return null for fields it lacks. No member has a setter, so
        /// these records are not edited through properties.
        /// </summary>
        public class Registro0040 : VmBase
        {
            /// <summary>
            /// Virtual so Registro0045 can supply its own array; every member reads through this
            /// property, so each class sees the array it stored.
            /// </summary>
            public virtual string[] Registro { get; }

            private int sequencia;
            public virtual int Sequencia
            {
                get => sequencia;
                set
                {
                    if (sequencia == value)
                    {
                        return;
                    }
                    sequencia = value;
                    OnPropertyChanged();
                }
            }
            public virtual string TipoDeRegistro { get => Registro[0]; }
            public virtual string IdMovel { get => Registro[1]; }
            public virtual string Pais { get => Registro[2]; }
            public virtual string Moeda { get => Registro[3]; }
            public virtual string Itr { get => Registro[4]; }
            public virtual string Caepf { get => Registro[5]; }
            public virtual string InscricaoEstadual { get => Registro[6]; }
            public virtual string NomeDoImovel { get => Registro[7]; }
            public virtual string Endereco { get => Registro[8]; }
            public virtual string Numero { get => Registro[9]; }
            public virtual string Complemento { get => Registro[10]; }
            public virtual string Bairro { get => Registro[11]; }
            public virtual string UF { get => Registro[12]; }
            public virtual string CodigoDoMunicipio { get => Registro[13]; }
            public virtual string Cep { get => Registro[14]; }
            public virtual string TipoDeExploracao { get => Registro[15]; }
            /// <summary>
            /// Cell 16 is divided by 100 and rounded to two decimals, so the cell carries the value
            /// scaled by 100.
            /// </summary>
            public virtual decimal Participacao { get => decimal.Round(Registro[16].ToDecimal() / 100, 2); }
            /// <summary>
            /// The three counterparty members exist only in the 0045 layout; an 0040 record returns
            /// null for them.
            /// </summary>
            public virtual string TipoDeContraparte { get => null; }
            public virtual string CnpjCpfDaContraparte { get => null; }
            public virtual string NomeDaContraparte { get => null; }
            /// <summary>
            /// Registro0045's constructors implicitly call this parameterless base constructor, so
            /// it must exist. It leaves the base Registro null, which does not matter because
            /// Registro0045 overrides Registro.
            /// </summary>
            public Registro0040()
            {
            }
            public Registro0040(string[] celulas, int sequencia)
            {
                Registro = celulas;
                Sequencia = sequencia;
            }
        }
        /// <summary>
        /// Counterparty record stored in Registros0040. It redeclares Registro and Sequencia with
        /// their own backing storage, so the base class's copies stay unset and every read goes
        /// through these overrides.
        /// </summary>
        public class Registro0045 : Registro0040
        {
            public override string[] Registro { get; }

            private int sequencia;
            public override int Sequencia
            {
                get => sequencia;
                set
                {
                    if (sequencia == value)
                    {
                        return;
                    }
                    sequencia = value;
                    OnPropertyChanged();
                }
            }
            public override string TipoDeRegistro { get => Registro[0]; }
            public override string IdMovel { get => Registro[1]; }
            /// <summary>
            /// Members from the 0040 layout that this layout does not have return null.
            /// </summary>
            public override string Pais { get => null; }
            public override string Moeda { get => null; }
            public override string Itr { get => null; }
            public override string Caepf { get => null; }
            public override string InscricaoEstadual { get => null; }
            public override string NomeDoImovel { get => null; }
            public override string Endereco { get => null; }
            public override string Numero { get => null; }
            public override string Complemento { get => null; }
            public override string Bairro { get => null; }
            public override string UF { get => null; }
            public override string CodigoDoMunicipio { get => null; }
            public override string Cep { get => null; }
            public override string TipoDeExploracao { get => null; }
            /// <summary>
            /// Same scaling as the base class, but read from cell 5, where this layout keeps it.
            /// </summary>
            public override decimal Participacao { get => decimal.Round(Registro[5].ToDecimal() / 100, 2); }
            /// <summary>
            /// Cells 2, 3 and 4 map to the three counterparty members.
            /// </summary>
            public override string TipoDeContraparte { get => Registro[2]; }
            public override string CnpjCpfDaContraparte { get => Registro[3]; }
            public override string NomeDaContraparte { get => Registro[4]; }
            public Registro0045()
            {
            }
            public Registro0045(string[] celulas, int sequencia)
            {
                Registro = celulas;
                Sequencia = sequencia;
            }
        }

        /// <summary>
        /// Record over cells 1 to 6 with the same read-write pattern as Registro0000; Salva writes
        /// every loaded 0050 record.
        /// </summary>
        public class Registro0050 : VmBase
        {
            public string[] Registro { get; }
            private int sequencia;

            public int Sequencia
            {
                get => sequencia;
                set
                {
                    if (sequencia == value)
                    {
                        return;
                    }
                    sequencia = value;
                    OnPropertyChanged();
                }
            }

            public string IdContaCorrente
            {
                get => Registro[1];
                set
                {
                    if (string.Equals(IdContaCorrente, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[1] = value;
                    OnPropertyChanged();
                }
            }
            public string Pais
            {
                get => Registro[2];
                set
                {
                    if (string.Equals(Pais, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[2] = value;
                    OnPropertyChanged();
                }
            }
            public string CodigoDeCompensacao
            {
                get => Registro[3];
                set
                {
                    if (string.Equals(CodigoDeCompensacao, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[3] = value;
                    OnPropertyChanged();
                }
            }
            public string NomeDoBanco
            {
                get => Registro[4];
                set
                {
                    if (string.Equals(NomeDoBanco, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[4] = value;
                    OnPropertyChanged();
                }
            }
            public string NumeroDaAgencia
            {
                get => Registro[5];
                set
                {
                    if (string.Equals(NumeroDaAgencia, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[5] = value;
                    OnPropertyChanged();
                }
            }
            public string NumeroDaConta
            {
                get => Registro[6];
                set
                {
                    if (string.Equals(NumeroDaConta, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[6] = value;
                    OnPropertyChanged();
                }
            }

            public Registro0050(string[] celulas, int sequencia)
            {
                Registro = celulas;
                Sequencia = sequencia;
            }
        }

        /// <summary>
        /// Editable view over one Q100 line. Dates and amounts are converted between text cells and
        /// typed values. Changing an entry or exit makes the owning view model recalculate every
        /// running balance and monthly total.
        /// </summary>
        public class RegistroQ100 : VmBase
        {
            /// <summary>
            /// Owning view model, used to call its private calcula from the amount setters; set
            /// once in the constructor.
            /// </summary>
            private readonly ArquivoLCDPRViewModel viewModel;
            public string[] Registro { get; }

            private int sequencia;
            public int Sequencia
            {
                get => sequencia;
                set
                {
                    if (sequencia == value)
                    {
                        return;
                    }
                    sequencia = value;
                    OnPropertyChanged();
                }
            }

            /// <summary>
            /// Cell 1 is read as ddMMyyyy, the layout the setter writes. An empty cell gives null,
            /// which keeps the record out of calcula's monthly totals. Changing the date does not
            /// call calcula, so Q200 totals do not follow a date edit until an amount changes.
            /// </summary>
            public DateTime? Data
            {
                get
                {
                    if (string.IsNullOrEmpty(Registro[1]))
                    {
                        return null;
                    }
                    // Left(2), Substring(2, 2) and Right(4) take day, month and year. Substring
                    // throws on a non-empty cell shorter than four characters. new DateTime throws
                    // ArgumentOutOfRangeException when the numbers do not form a real date.
                    var dia = Registro[1].Left(2).ToInt();
                    var mes = Registro[1].Substring(2, 2).ToInt();
                    var ano = Registro[1].Right(4).ToInt();
                    return new DateTime(ano, mes, dia);
                }
                set
                {
                    if (Nullable.Equals(Data, value))
                    {
                        return;
                    }

                    // Null clears the cell to empty text; a value is written as day, month and
                    // four-digit year with no separators.
                    Registro[1] = !value.HasValue ? string.Empty : value.Value.ToString("ddMMyyyy");
                    OnPropertyChanged();
                }
            }
            public string IdMovel
            {
                get => Registro[2];
                set
                {
                    if (string.Equals(IdMovel, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[2] = value;
                    OnPropertyChanged();
                }
            }
            public string IdContaCorrente
            {
                get => Registro[3];
                set
                {
                    if (string.Equals(IdContaCorrente, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[3] = value;
                    OnPropertyChanged();
                }
            }
            public string NumeroDoDocumento
            {
                get => Registro[4];
                set
                {
                    if (string.Equals(NumeroDoDocumento, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[4] = value;
                    OnPropertyChanged();
                }
            }
            public string TipoDeDocumento
            {
                get => Registro[5];
                set
                {
                    if (string.Equals(TipoDeDocumento, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[5] = value;
                    OnPropertyChanged();
                }
            }
            public string Historico
            {
                get => Registro[6];
                set
                {
                    if (string.Equals(Historico, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[6] = value;
                    OnPropertyChanged();
                }
            }
            public string CnpjCpfClienteFornecedor
            {
                get => Registro[7];
                set
                {
                    if (string.Equals(CnpjCpfClienteFornecedor, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[7] = value;
                    OnPropertyChanged();
                }
            }
            public string TipoDeLancamento
            {
                get => Registro[8];
                set
                {
                    if (string.Equals(TipoDeLancamento, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[8] = value;
                    OnPropertyChanged();
                }
            }
            public decimal ValorEntrada
            {
                // The cell holds the amount in hundredths with no separator: it is read as a
                // number, divided by 100 and rounded to two decimals.
                get => decimal.Round(Registro[9].ToDecimal() / 100, 2);
                set
                {
                    if (decimal.Equals(ValorEntrada, value))
                    {
                        return;
                    }
                    // Zero is stored as "000". Other values use the current culture's "0.00"
                    // format with commas removed. Under a culture whose decimal separator is a
                    // comma, 12.5 becomes "12,50" and then "1250", which the getter reads back as
                    // 12.50; the round trip relies on that separator.
                    Registro[9] = value == 0 ? "000" : value.ToString("0.00").Replace(",", string.Empty);
                    // The cell is written before calcula runs, so the recalculation sees the new
                    // amount. This item's own notification is raised only after balances and Q200
                    // totals are updated.
                    viewModel.calcula();
                    OnPropertyChanged();
                }
            }
            public decimal ValorSaida
            {
                get => decimal.Round(Registro[10].ToDecimal() / 100, 2);
                set
                {
                    if (decimal.Equals(ValorSaida, value))
                    {
                        return;
                    }

                    Registro[10] = value == 0 ? "000" : value.ToString("0.00").Replace(",", string.Empty);
                    // Same write, recalculate, then notify order as ValorEntrada.
                    viewModel.calcula();
                    OnPropertyChanged();
                }
            }
            /// <summary>
            /// Cell 11 holds the magnitude and NaturezaDoSaldo the sign: "N" makes the getter
            /// return the negative, and any other text the positive. The setter stores its value
            /// with no sign handling, so calcula passes it the absolute balance and sets the sign
            /// separately.
            /// </summary>
            public decimal ValorSaldo
            {
                get
                {
                    var saldo = decimal.Round(Registro[11].ToDecimal() / 100, 2);
                    return NaturezaDoSaldo == "N" ? -saldo : saldo;
                }
                set
                {
                    if (decimal.Equals(ValorSaldo, value))
                    {
                        return;
                    }

                    // Same text format as ValorEntrada. This setter does not call calcula, so
                    // calcula can write the balance without starting another recalculation.
                    Registro[11] = value == 0 ? "000" : value.ToString("0.00").Replace(",", string.Empty);
                    OnPropertyChanged();
                }
            }
            /// <summary>
            /// Cell 12 as text; calcula writes "P" for a non-negative balance and "N" for a
            /// negative one.
            /// </summary>
            public string NaturezaDoSaldo
            {
                get => Registro[12];
                set
                {
                    if (string.Equals(NaturezaDoSaldo, value, StringComparison.Ordinal))
                    {
                        return;
                    }
                    Registro[12] = value;
                    // ValorSaldo's value depends on this cell, so its change is announced too;
                    // calcula relies on this when only the sign flips.
                    OnPropertyChanged(nameof(ValorSaldo));
                    OnPropertyChanged();
                }
            }

            /// <summary>
            /// Keeps the caller's array, not a copy, along with the owning view model used for
            /// recalculation.
            /// </summary>
            public RegistroQ100(string[] celulas, int sequencia, ArquivoLCDPRViewModel viewModel)
            {
                this.viewModel = viewModel;
                Registro = celulas;
                Sequencia = sequencia;
            }
        }
        /// <summary>
        /// Monthly summary line: cell 1 is the month as MMyyyy, cells 2 to 4 are amounts in
        /// hundredths, and cell 5 is the balance sign. Its setters never call calcula; calcula
        /// fills its entries, exits and balances from the Q100 records.
        /// </summary>
        public class RegistroQ200 : VmBase
        {
            public string[] Registro { get; }
            private int sequencia;
            public int Sequencia
            {
                get => sequencia;
                set
                {
                    if (sequencia == value)
                    {
                        return;
                    }
                    sequencia = value;
                    OnPropertyChanged();
                }
            }
            /// <summary>
            /// Ano reads Right(4) and Mes reads Left(2) of cell 1, the MMyyyy layout MesEAno also
            /// assumes. These must equal a Q100 date's year and month for calcula to find that
            /// month's totals.
            /// </summary>
            public int Ano { get => Registro[1].Right(4).ToInt(); }
            public int Mes { get => Registro[1].Left(2).ToInt(); }
            /// <summary>
            /// Display form built from the same two pieces: month, then '/', then year.
            /// </summary>
            public string MesEAno { get => Registro[1].Left(2) + "/" + Registro[1].Right(4); }
            public decimal ValorEntrada
            {
                get => decimal.Round(Registro[2].ToDecimal() / 100, 2);
                set
                {
                    if (decimal.Equals(ValorEntrada, value))
                    {
                        return;
                    }
                    // Same zero handling and culture-dependent format as the Q100 amount setters.
                    Registro[2] = value == 0 ? "000" : value.ToString("0.00").Replace(",", string.Empty);
                    OnPropertyChanged();
                }
            }
            public decimal ValorSaida
            {
                get => decimal.Round(Registro[3].ToDecimal() / 100, 2);
                set
                {
                    if (decimal.Equals(ValorSaida, value))
                    {
                        return;
                    }
                    Registro[3] = value == 0 ? "000" : value.ToString("0.00").Replace(",", string.Empty);
                    OnPropertyChanged();
                }
            }
            /// <summary>
            /// Signed by NaturezaDoSaldo in the same way as RegistroQ100.ValorSaldo.
            /// </summary>
            public decimal ValorSaldo
            {
                get
                {
                    var saldo = decimal.Round(Registro[4].ToDecimal() / 100, 2);
                    return NaturezaDoSaldo == "N" ? -saldo : saldo;
                }
                set
                {
                    if (decimal.Equals(ValorSaldo, value))
                    {
                        return;
                    }
                    Registro[4] = value == 0 ? "000" : value.ToString("0.00").Replace(",", string.Empty);
                    OnPropertyChanged();
                }
            }
            public string NaturezaDoSaldo
            {
                get => Registro[5];
                set
                {
                    if (string.Equals(NaturezaDoSaldo, value, StringComparison.Ordinal))
                    {
                        return;
                    }
                    Registro[5] = value;
                    // Announces ValorSaldo as well, since its sign comes from this cell.
                    OnPropertyChanged(nameof(ValorSaldo));
                    OnPropertyChanged();
                }
            }
            public RegistroQ200(string[] celulas, int sequencia)
            {
                Registro = celulas;
                Sequencia = sequencia;
            }
        }
        /// <summary>
        /// Closing record; cell 6 is the record count, which the constructor replaces on load.
        /// </summary>
        public class Registro9999 : VmBase
        {
            public string[] Registro { get; }
            private int sequencia;

            public int Sequencia
            {
                get => sequencia;
                set
                {
                    if (sequencia == value)
                    {
                        return;
                    }
                    sequencia = value;
                    OnPropertyChanged();
                }
            }

            public string NomeDoContador
            {
                get => Registro[1];
                set
                {
                    if (string.Equals(NomeDoContador, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[1] = value;
                    OnPropertyChanged();
                }
            }
            public string CnpjCpfDoContador
            {
                get => Registro[2];
                set
                {
                    if (string.Equals(CnpjCpfDoContador, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[2] = value;
                    OnPropertyChanged();
                }
            }
            public string CrcDoContador
            {
                get => Registro[3];
                set
                {
                    if (string.Equals(CrcDoContador, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[3] = value;
                    OnPropertyChanged();
                }
            }
            public string EmailDoContador
            {
                get => Registro[4];
                set
                {
                    if (string.Equals(EmailDoContador, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[4] = value;
                    OnPropertyChanged();
                }
            }
            public string TelefoneDoContador
            {
                get => Registro[5];
                set
                {
                    if (string.Equals(TelefoneDoContador, value, StringComparison.Ordinal))
                    {
                        return;
                    }

                    Registro[5] = value;
                    OnPropertyChanged();
                }
            }
            /// <summary>
            /// Cell 6 parsed as an integer; the setter stores the number's plain text form.
            /// </summary>
            public int QuantidadeTotalDeRegistros
            {
                get => Registro[6].ToInt();
                set
                {
                    if (QuantidadeTotalDeRegistros == value)
                    {
                        return;
                    }
                    Registro[6] = value.ToString();
                    OnPropertyChanged();
                }
            }
            public Registro9999(string[] celulas, int sequencia)
            {
                Registro = celulas;
                Sequencia = sequencia;
                // Overwrites the count cell with this line's own sequence number: the count of
                // non-blank lines up to and including it, recognized or not. Example: if the 9999
                // line is the tenth non-blank line, cell 6 becomes "10" whatever the file said.
                // This throws when the line has fewer than seven cells.
                Registro[6] = sequencia.ToString();
            }
        }
    }
}
