/*
 * Builds an LCDPR text file on the client from an already loaded LCDPRDTO plus four user choices:
 * special situation, start indicator, special situation date and accountant. The options, the
 * accountant list and the selected accountant are bound properties; the list and the selected
 * entry load on first read and are cached. Exporta runs valida first, then calls local functions
 * that append pipe-separated records to one shared list in a fixed order: 0000, 0010, 0030, 0040
 * each followed by its 0045 lines, 0050, Q100, Q200, and 9999 last. The user picks a file path and
 * the list is written to it in UTF-8.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using constants = Constants;
using dto = DataTransfer.DTO;
using SOLLANEX.Interfaces;
using Infra.TypeExtension;
using service = WebserviceClients.Services.IRPFService;
using GRBase.viewModel;
using Facilities.classes;
using System.IO;
using WebserviceClients.Rest;
using Facilities.Caches;

namespace SOLLANEX.ViewModels
{
    public class ExportacaoLCDPRViewModel
        : VmBase
    {
        #region Campos

        private readonly IExportacaoLCDPRView view;
        private readonly dto.LCDPRDTO livroCaixa;
        /// <summary>
        /// Defaults to the normal situation, so the special-situation date starts hidden and is not
        /// required.
        /// </summary>
        private string codigoSituacao = constants.VO.SituacaoLCDPRVO.Normal.Codigo;
        private string codigoIndicadorDeInicio = constants.VO.IndicadorDeInicioLCDPRVO.Regular.Codigo;
        /// <summary>
        /// Stored as a date; the bound DataSituacaoEspecial property converts it to and from
        /// day/month/year text.
        /// </summary>
        private DateTime? dataSituacaoEspecial = null;
        private int idContabilista = 0;
        private List<dto.ContabilistaDTO> contabilistas;
        private dto.ContabilistaDTO contabilista;

        #endregion

        #region Propriedades

        /// <summary>
        /// Se é visível o controle para indicação da data da situação especial
        /// </summary>
        public bool IsDataSituacaoEspecialVisivel
        {
            get
            {
                // A null code also hides the date field; valida reports the missing code
                // separately.
                return this.codigoSituacao != null &&
                    this.codigoSituacao != constants.VO.SituacaoLCDPRVO.Normal.Codigo;
            }
        }

        public List<constants.VO.SituacaoLCDPRVO> Situacoes
        {
            get
            {
                return constants.VO.SituacaoLCDPRVO.Situacoes();
            }
        }

        public List<constants.VO.IndicadorDeInicioLCDPRVO> IndicadoresDeInicio
        {
            get
            {
                return constants.VO.IndicadorDeInicioLCDPRVO.Indicadores();
            }
        }

        public List<dto.ContabilistaDTO> Contabilistas
        {
            get
            {
                try
                {
                    if (this.contabilistas != null)
                        return this.contabilistas;

                    this.view.showWaitCursor();

                    // Loaded once and sorted by name; a failed call returns an empty list and
                    // leaves the cache null so the next read retries.
                    this.contabilistas = service.ListaContabilistas(Login.SessionId).
                        OrderBy(c => c.Nome).ToList();

                    return this.contabilistas;
                }
                catch (Exception ex)
                {
                    this.view.showMessage(ex);
                    return new List<dto.ContabilistaDTO>();
                }
                finally
                {
                    this.view.showDefaultCursor();
                }
            }
        }

        /// <summary>
        /// Código da situação especial
        /// </summary>
        public string CodigoSituacao 
        {
            get
            {
                return this.codigoSituacao;
            }
            set
            {
                if (string.Equals(this.codigoSituacao, value, StringComparison.Ordinal))
                    return;

                this.codigoSituacao = value;
                // Visibility is notified before and after the code because it is derived from the
                // code.
                this.notify(() => this.IsDataSituacaoEspecialVisivel);
                this.notify(() => this.CodigoSituacao);
                this.notify("IsDataSituacaoEspecialVisivel");

                // Going back to the normal situation clears the date through its property, so the
                // view is notified and valida does not later find a stale date.
                if (!this.IsDataSituacaoEspecialVisivel)
                    this.DataSituacaoEspecial = null;
            }
        }

        /// <summary>
        /// Código do indicador de início
        /// </summary>
        public string CodigoIndicadorDeInicio 
        {
            get
            {
                return this.codigoIndicadorDeInicio;
            }
            set
            {
                if (string.Equals(this.codigoIndicadorDeInicio, value, StringComparison.Ordinal))
                    return;

                this.codigoIndicadorDeInicio = value;
                this.notify(() => this.CodigoIndicadorDeInicio);
            }
        }

        /// <summary>
        /// Data da situação especial
        /// </summary>
        public string DataSituacaoEspecial 
        {
            get
            {
                var d = this.dataSituacaoEspecial;

                if (d == null)
                    return null;

                return d.Value.ToString("dd/MM/yyyy");
            }
            set
            {
                // The check compares the incoming text with the formatted getter value, so an
                // equal date typed again raises no notification.
                if (string.Equals(this.DataSituacaoEspecial, value, StringComparison.Ordinal))
                    return;

                // Text that MyDate.ParseNull turns into null leaves the date unset; valida then
                // reports it if the field is visible.
                this.dataSituacaoEspecial = MyDate.ParseNull(value);
                this.notify(() => this.DataSituacaoEspecial);
            }
        }

        /// <summary>
        /// Identificador do contabilista
        /// </summary>
        public int IdContabilista
        {
            get
            {
                return this.idContabilista;
            }
            set
            {
                if (this.idContabilista == value)
                    return;

                this.idContabilista = value;
                // The cached accountant is cleared so the next read looks up the new id;
                // Contabilista is notified because it depends on this id.
                this.contabilista = null;
                this.notify(() => this.Contabilista);
                this.notify(() => this.IdContabilista);
            }
        }

        /// <summary>
        /// Contabilista
        /// </summary>
        public dto.ContabilistaDTO Contabilista
        {
            get
            {
                if (this.contabilista != null)
                    return this.contabilista;

                // An id of 0 means no accountant is chosen; 9999 then gets empty accountant
                // fields.
                if (this.IdContabilista == 0)
                    return null;

                // An id missing from the list returns null and is not cached, so each read
                // searches again.
                this.contabilista = this.Contabilistas.
                    FirstOrDefault(
                        c => c.Id == this.IdContabilista);

                return this.contabilista;
            }
        }

        #endregion

        #region Construtores

        public ExportacaoLCDPRViewModel(
            IExportacaoLCDPRView view,
            dto.LCDPRDTO livroCaixa)
        {
            this.view = view;
            this.livroCaixa = livroCaixa;
        }

        #endregion

        #region Métodos Públicos

        public void Exporta()
        {
            // Shared by all local functions below, which append to it in call order; that order is
            // the record order in the file.
            var saida = new List<string>();

            #region Rotinas internas

            #region geraRegistro0000

            void geraRegistro0000()
            {
                // Only the first company is used; valida has already rejected books whose
                // companies map to more than one CPF/CNPJ.
                var e = this.livroCaixa.Empresas.First();

                // A blank producer CPF falls back to the company CNPJ/CPF with formatting removed
                // and left-padded to 11 digits, so an 11-digit CPF keeps its length and a 14-digit
                // CNPJ stays 14; a producer CPF is used without padding.
                var cnpjCpf = string.IsNullOrWhiteSpace(e.CpfProdutorRural) ? 
                    e.CnpjCpf.DesformataCnpjCpf().PadLeft(11, '0') : 
                    e.CpfProdutorRural.DesformataCnpjCpf();

                var razaoSocialDeclarante = e.RazaoSocial.ToAsciiReceitaFederal();
                var indicadorDeInicioLCDPR = this.CodigoIndicadorDeInicio;
                var codigoSituacao = this.CodigoSituacao;
                //ddmmaaaa - data da situação especial
                var dataSituacaoEspecial =
                    this.dataSituacaoEspecial == null ? string.Empty :
                    this.dataSituacaoEspecial.Value.ToString("ddMMyyyy");
                //ddmmaaaa - menor data dos lançamentos
                var dataInicioEscrituracao =
                    (this.livroCaixa.MenorData ?? System.DateTime.Today).ToString("ddMMyyyy");


                //ddmmaaaa - maior data dos lançamentos
                var dataTerminoEscrituracao =
                    (this.livroCaixa.MaiorData ?? System.DateTime.Today).ToString("ddMMyyyy");

                // Missing earliest or latest entry dates fall back to today, in ddMMyyyy format.
                // The situation date stays empty when no date was set, which leaves an empty field
                // between two pipes.
                saida.Add("0000|LCDPR|0012|" +
                    cnpjCpf + "|" +
                    razaoSocialDeclarante + "|" +
                    indicadorDeInicioLCDPR + "|" +
                    codigoSituacao + "|" +
                    dataSituacaoEspecial + "|" +
                    dataInicioEscrituracao + "|" +
                    dataTerminoEscrituracao);
            }

            #endregion

            #region geraRegistro0010

            void geraRegistro0010()
            {
                // A fixed record with a constant value, written between the header and the
                // address.
                saida.Add("0010|1");
            }

            #endregion

            #region geraRegistro0030

            void geraRegistro0030()
            {
                // Logradouro, Numero, Bairro, SiglaDoEstado, CodigoIbgeDoMunicipio, Cep and Email
                // were checked for null by valida; only Complemento and Telefone may be null here
                // and become empty.
                var empresa = this.livroCaixa.Empresas.First();
                var endereco = empresa.Endereco;
                //Logradouro
                var logradouro = endereco.Logradouro
                    .ToAsciiReceitaFederal();
                //Número
                var numero = endereco.Numero
                    .Truncate(6).ToAsciiReceitaFederal();
                //Complemento
                var complemento = endereco.Complemento == null ?
                    string.Empty : endereco.Complemento
                    .Truncate(50).ToAsciiReceitaFederal();
                //Bairro
                var bairro = endereco.Bairro
                    .Truncate(50).ToAsciiReceitaFederal();

                //Sigla UF
                var siglaUF = endereco.SiglaDoEstado;
                //Código do município (conf. tabela do IBGE)
                var codIbgeMunicipio = endereco.CodigoIbgeDoMunicipio;
                //CEP
                var cep = endereco.Cep.RemoveNonNumericChars();
                //Telefone
                var telefone = endereco.Telefone == null ?
                    string.Empty : endereco.Telefone.RemoveNonNumericChars();
                //e-mail
                var email = endereco.Email
                    .Truncate(115).ToAsciiReceitaFederal();

                saida.Add("0030|" +
                    logradouro + "|" +
                    numero + "|" +
                    complemento + "|" +
                    bairro + "|" +
                    siglaUF + "|" +
                    codIbgeMunicipio + "|" +
                    cep + "|" +
                    telefone + "|" +
                    email);
            }

            #endregion

            #region geraRegistro0040

            void geraRegistro0040()
            {
                // One 0040 line is written per rural property, and each is followed at once by
                // that property's 0045 lines.
                foreach (var r in this.livroCaixa.ImoveisRurais)
                {
                    //Id
                    var idInt = r.Id.ToString("000");

                    //Número do NIRF
                    var nirf = r.Nirf.PadLeft(8, '0');

                    //Número da matrícula do imóvel no CAEPF
                    var caepf = r.Caepf.RemoveNonNumericChars().PadLeft(14, '0');

                    //Número da Inscrição Estadual
                    var numInscricaoEstadual = r.NumeroDaInscricaoEstadual
                        .RemoveNonNumericChars().PadLeft(14, '0');

                    //Nome do imóvel rural
                    var nomeIR = r.Nome
                        .Truncate(50).ToAsciiReceitaFederal();

                    //Endereço do imóvel rural
                    var logradouro = r.Endereco
                        .Truncate(150).ToAsciiReceitaFederal();

                    //Número
                    var numero = r.Numero
                        .Truncate(6).ToAsciiReceitaFederal();

                    //Complemento
                    var complemento = r.Complemento
                        .Truncate(50).ToAsciiReceitaFederal();

                    //Bairro
                    var bairro = r.Bairro
                        .Truncate(50).ToAsciiReceitaFederal();

                    //Sigla da UF
                    var siglaUF = r.SiglaDoEstado;

                    //Código do município (conforme tabela do IBGE)
                    var codIbgeMunicipio = r.CodigoIbgeDoMunicipio;

                    //CEP
                    var cep = r.Cep.RemoveNonNumericChars();

                    //Tipo de exploração
                    var tipoEx = r.CodigoDoTipoDeExploracao.ToString("0");

                    //Percentagem de participação no imóvel rural Preencher o valor
                    //da propriedade de acordo com o número máximo de dígitos do campo.
                    //O ponto decimal deve ser desconsiderado.
                    //Exemplo: Participação de 50% (cinquenta por cento) do imóvel
                    //deverá ser informado o valor 0005000. Não é admitido Percentual
                    //de participação igual a Zero.
                    var percentagem = r.PercentagemDeParticipacao.ToString("000.00")
                        .RemoveNonNumericChars();

                    // The percentage keeps two decimals and then drops the separator; for example
                    // 12.5 becomes 012.50 and then 01250.
                    saida.Add("0040|" +
                        idInt + "|" +
                        //País
                        "BR" + "|" +
                        //Moeda
                        "BRL" + "|" +
                        nirf + "|" +
                        caepf + "|" +
                        numInscricaoEstadual + "|" +
                        nomeIR + "|" +
                        logradouro + "|" +
                        numero + "|" +
                        complemento + "|" +
                        bairro + "|" +
                        siglaUF + "|" +
                        codIbgeMunicipio + "|" +
                        cep + "|" +
                        tipoEx + "|" +
                        percentagem);

                    // Each 0045 line repeats the parent's three-digit id, for example 7 becomes
                    // 007, which ties it to its 0040 line.
                    foreach (var ct in r.Contrapartes)
                    {
                        var codigoTipoCT = ct.CodigoDoTipo.ToString("0");

                        // Documents of up to 11 characters are padded to 11 as a CPF; longer ones
                        // are padded to 14 as a CNPJ.
                        var cnpjCpfCT = ct.CnpjCpf.Length <= 11 ?
                            ct.CnpjCpf.PadLeft(11, '0') : ct.CnpjCpf.PadLeft(14, '0');

                        // The company name is preferred; the personal name is used only when it is
                        // null, and either is cut to 50 characters.
                        var nomeCT = (ct.NomeDaEmpresa ??
                            ct.Nome.ToAsciiReceitaFederal())
                            .Truncate(50).ToAsciiReceitaFederal();

                        var percentagemCT = ct.PercentagemDeParticipacao.ToString("000.00").
                            RemoveNonNumericChars();

                        saida.Add("0045|" +
                            idInt + "|" +
                            codigoTipoCT + "|" +
                            cnpjCpfCT + "|" +
                            nomeCT + "|" +
                            percentagemCT);
                    }
                }
            }

            #endregion

            #region geraRegistro0050

            void geraRegistro0050()
            {
                // Accounts without a bank code are left out, and the rest are sorted by Id so the
                // output order is stable.
                var contas = this.livroCaixa.ContasCorrentes.Values.
                    Where(ct => ct.CodigoDoBanco != null).
                    OrderBy(c => c.Id).ToList();

                foreach (var c in contas)
                {
                    // This three-digit id is the account identifier that Q100 lines give in their
                    // account field.
                    var idInt = c.Id.ToString("000");

                    var codigoDoBanco = c.CodigoDoBanco;

                    var nomeBanco = c.NomeDoBanco.
                        Truncate(30).ToAsciiReceitaFederal();

                    // The agency is padded to 4 digits and the account number to 16, after
                    // non-digits are removed.
                    var codigoAgencia = c.CodigoAgenciaSemDigitoVerificador.
                        RemoveNonNumericChars().PadLeft(4, '0');

                    var conta = c.Numero.RemoveNonNumericChars().PadLeft(16, '0');

                    saida.Add("0050|" +
                        idInt + "|" +
                        "BR" + "|" +
                        codigoDoBanco + "|" +
                        nomeBanco + "|" +
                        codigoAgencia + "|" +
                        conta);
                }
            }

            #endregion

            #region geraRegistroQ100

            void geraRegistroQ100()
            {
                // One Q100 line is written per book item, in the order of the Itens collection.
                foreach (var it in this.livroCaixa.Itens)
                {
                    //Data de referência
                    var dataRef = it.DataReferencia.ToString("ddMMyyyy");

                    //IR - Imóvel Rural
                    var imRuralInt = it.IdImovelRural == null ? "000" :
                        it.IdImovelRural.Value.ToString("000");

                    //CA – Conta
                    var caInt = it.CodConta.ToString("000");

                    //Documento
                    var documento = it.NumeroDocumento == null ? string.Empty :
                    it.NumeroDocumento.ToAsciiReceitaFederal();

                    //Tipo do documento
                    var tipoDoc = it.CodigoDoTipoDeDocumento.ToString("0");

                    //Histórico
                    var historico = it.Historico.ToAsciiReceitaFederal();

                    //Identificador da participação
                    var idPart = it.IdPartic;

                    //Tipo de lançamento
                    var tipoLanc = it.TipoLanc.ToString("0");

                    //Valor de entrada
                    var vlEnt = it.ValorEntrada == null ? "000" :
                        it.ValorEntrada.Value.ToString("#.00").
                        Replace(",", string.Empty);

                    //Valor de saída
                    var vlSaida = it.ValorSaida == null ? "000" :
                        it.ValorSaida.Value.ToString("#.00").
                        Replace(",", string.Empty);

                    //Saldo atualizado
                    var saldo = System.Math.Abs(it.Saldo).ToString("#.00").
                        Replace(",", string.Empty);

                    //Natureza
                    var natureza = it.NaturezaDoSaldo;

                    saida.Add("Q100|" +
                        dataRef + "|" +
                        imRuralInt + "|" +
                        caInt + "|" +
                        documento + "|" +
                        tipoDoc + "|" +
                        historico + "|" +
                        idPart + "|" +
                        tipoLanc + "|" +
                        vlEnt + "|" +
                        vlSaida + "|" +
                        saldo + "|" +
                        natureza);
                }
            }

            #endregion

            #region geraRegistroQ200

            void geraRegistroQ200()
            {
                // One Q200 line per monthly summary, with a month and four-digit year reference
                // such as 03 followed by the year.
                foreach (var r in this.livroCaixa.ResumosDosMeses)
                {
                    //MmAaaa - mês de referência
                    var referencia = r.DataReferencia.ToString("MMyyyy");

                    //Total do valor das entradas com sinal positivo
                    var vlEnt = r.ValorEntrada.ToString("#.00").Replace(",", string.Empty);

                    //Total do valor das saídas com sinal positivo
                    var vlSaida = r.ValorSaida.ToString("#.00").Replace(",", string.Empty);

                    //Saldo com sinal positivo
                    var saldo = Math.Abs(r.Saldo).ToString("#.00").Replace(",", string.Empty);

                    //Natureza
                    var natureza = r.NaturezaDoSaldo;

                    saida.Add("Q200|" +
                        referencia + "|" +
                        vlEnt + "|" +
                        vlSaida + "|" +
                        saldo + "|" +
                        natureza);
                }
            }

            #endregion

            #region geraRegistro9999

            void geraRegistro9999()
            {
                // Reading Contabilista may load the accountant list from the service if it was not
                // loaded yet.
                var cont = this.Contabilista;

                var nomeContabilista = cont == null ? string.Empty : cont.Nome.ToAsciiReceitaFederal();

                // With no CNPJ the CPF is padded to 11 digits; otherwise the CNPJ is padded to 14.
                var cpfCnpj = cont == null ? string.Empty :
                    string.IsNullOrEmpty(cont.Cnpj) ? cont.Cpf.PadLeft(11, '0') : cont?.Cnpj?.PadLeft(14, '0');

                var crc = cont == null ? string.Empty : cont.Crc;

                var email = string.IsNullOrEmpty(cont?.Email) ?
                    string.Empty :
                    cont.Email
                    .Truncate(115).ToAsciiReceitaFederal();

                // Only digits are kept from the phone, cut to 15 characters.
                var telefone = string.IsNullOrEmpty(cont?.Telefone) ?
                    string.Empty :
                    cont.Telefone.RemoveNonNumericChars().Truncate(15);

                // The count includes this closing line itself: with 20 lines already in saida,
                // 9999 reports 21. This is why 9999 must be generated last.
                var numLinhas = (saida.Count + 1).ToString();

                saida.Add("9999|" +
                    nomeContabilista + "|" +
                    cpfCnpj + "|" +
                    crc + "|" +
                    email + "|" +
                    telefone + "|" +
                    numLinhas);
            }

            #endregion

            #endregion

            try
            {
                // Validation runs before the wait cursor and before any record is built, so a
                // rejected book creates no partial output.
                this.valida();

                this.view.showWaitCursor();

                // The order of these calls sets the record order in the file; moving
                // geraRegistro9999 earlier would make its line count wrong.
                geraRegistro0000();
                geraRegistro0010();
                geraRegistro0030();
                geraRegistro0040();
                geraRegistro0050();
                geraRegistroQ100();
                geraRegistroQ200();
                geraRegistro9999();

                // Reset before the dialog so the user does not choose the path under a wait
                // cursor.
                this.view.showDefaultCursor();

                // The suggested name uses the year of the latest entry date, or the current year
                // when there are no entries, plus the first company's name.
                var arq = this.view.ApresentaSaveDialog($"LCDPR {(this.livroCaixa.MaiorData ?? System.DateTime.Today).Year} - {this.livroCaixa.Empresas.First().RazaoSocial}.txt");

                // Cancelling leaves the generated lines unwritten; the finally block still resets
                // the cursor.
                if (arq == null)
                    return;

                //salva o arquivo
                if (File.Exists(arq))
                    File.Delete(arq);

                // The existing file was deleted first because File.OpenWrite does not truncate, so
                // a shorter output would otherwise keep old trailing bytes.
                using (var w = File.OpenWrite(arq))
                {
                    var sw = new StreamWriter(w, Encoding.UTF8);

                    foreach (string l in saida)
                        sw.WriteLine(l);

                    // The writer is flushed explicitly because it is never disposed; closing only
                    // the underlying stream would lose buffered lines.
                    sw.Flush();
                    w.Flush();

                    w.Close();
                }

                this.view.showInfo("Concluído!");

                // Closing with true happens only after a complete write; any exception above skips
                // it and the catch shows the message.
                this.view.Fecha(true);
            }
            catch (Exception ex)
            {
                this.view.showMessage(ex);
                return;
            }
            finally
            {
                this.view.showDefaultCursor();
            }
        }

        /// <summary>
        /// Collects every problem into one message and throws once, so the user sees all missing
        /// items together.
        /// </summary>
        private void valida()
        {
            var sb = new StringBuilder();

            if (this.CodigoIndicadorDeInicio == null)
                sb.AppendLine("Indicador de início não informado!");

            if (this.CodigoSituacao == null)
                sb.AppendLine("Situação especial não informada!");

            // The date is required only when a special situation is chosen.
            if (this.IsDataSituacaoEspecialVisivel && this.dataSituacaoEspecial == null)
                sb.AppendLine("Data da situação especial não informada!");

            // Each company is keyed by its producer CPF, or its CNPJ/CPF when that is null; more
            // than one distinct key rejects the export, because 0000 describes a single declarant.
            if (this.livroCaixa.Empresas.
                Select(e => e.CpfProdutorRural ?? e.CnpjCpf).
                Distinct().Count() > 1)
                sb.AppendLine("Operação não permitida para mais de 1 CPF!");

            // Only the first company's address is checked, because only that address is written in
            // 0030.
            var endereco = this.livroCaixa.Empresas.First().Endereco;

            // Every field check below depends on this flag, so a missing address yields one
            // message instead of a null reference error.
            var temEndereco = endereco != null;

            if (endereco == null)
                sb.AppendLine("Declarante sem endereço da sede!");

            if (temEndereco && endereco.Logradouro == null)
                sb.AppendLine("O endereço da sede do declarante não contém o logradouro!");

            if (temEndereco && endereco.Numero == null)
                sb.AppendLine("O endereço da sede do declarante não contém o número!");

            if (temEndereco && endereco.Bairro == null)
                sb.AppendLine("O endereço da sede do declarante não contém o bairro!");

            if (temEndereco && endereco.SiglaDoEstado == null)
                sb.AppendLine("O endereço da sede do declarante não contém o estado!");

            if (temEndereco && endereco.CodigoIbgeDoMunicipio == null)
                sb.AppendLine("Código do IBGE do município do declarante não informado!");

            if (temEndereco && endereco.Cep == null)
                sb.AppendLine("O endereço da sede do declarante não contém o CEP!");

            if (temEndereco && endereco.Email == null)
                sb.AppendLine("E-mail do declarante não informado!");

            // The text reaches the user through Exporta's catch block, and no record is generated.
            if (sb.Length > 0)
                throw new Exception(sb.ToString());
        }
        #endregion
    }
}
