/*
 * Builds the IRPF daily journal for a date range and a set of companies and shows it as a
 * generated PDF file. The filter is created lazily from user preferences, and a snapshot is kept
 * so that edits to dates or companies can be applied or cancelled. Editing shows the filter
 * buttons; AplicaFiltro validates, snapshots, saves preferences and reloads, while CancelaFiltro
 * restores the snapshot. Loading and PDF generation are separate steps, and the PDF step returns
 * early when loading failed. The opening and closing term option takes effect immediately without
 * a reload.
 */
using Domain;
using Domain.selectable;
using Facilities.Caches;
using Facilities.classes;
using SOLLANEX.Builders;
using SOLLANEX.Interfaces;
using Infra.TypeExtension;
using System;
using System.IO;
using System.Linq;
using System.Text;
using WebserviceClients.Services;

namespace SOLLANEX.ViewModels
{
  public class LivroDiarioIRPFViewModel : GRBase.viewModel.VmBase
  {
    private readonly ILivroDiarioIRPFView view;
    private DataTransfer.DTO.FiltroDoLivroDiarioIRPFDTO filtro;
    /// <summary>
    /// Created on first access from preferences, defaulting to the last month up to today and all
    /// active companies, and snapshotted into cloneDoFiltro.
    /// </summary>
    private DataTransfer.DTO.FiltroDoLivroDiarioIRPFDTO Filtro
    {
      get
      {
        if (filtro != null)
          return filtro;

        filtro = new DataTransfer.DTO.FiltroDoLivroDiarioIRPFDTO();
        filtro.DataInicial = Login.GetPreferenciaAsDateTime("LivroDiarioIRPFDataInicial", DateTime.Today.AddMonths(-1));
        filtro.DataFinal = Login.GetPreferenciaAsDateTime("LivroDiarioIRPFDataFinal", DateTime.Today);
        filtro.IdsEmpresas = Login.GetPreferenciaAsIntList("LivroDiarioIRPFIdsEmpresas", Cache.EmpresaCache.EmpresasAtivas.Select(e => e.Id).ToList());
        filtro.IncluirTermosDeAberturaEEncerramento = Login.GetPreferenciaAsBool("LivroDiarioIRPFIncluirTermosDeAberturaEEncerramento", false);

        cloneDoFiltro = filtro.Clona();
        return filtro;
      }
    }
    /// <summary>
    /// Snapshot of the last applied filter, copied back by CancelaFiltro.
    /// </summary>
    private DataTransfer.DTO.FiltroDoLivroDiarioIRPFDTO cloneDoFiltro;
    /// <summary>
    /// Built on the first SelecionaEmpresas call and reused afterwards.
    /// </summary>
    private ExtendedSelectableList empresas;
    private DataTransfer.DTO.LivroDiarioIRPFDTO livroDiario;
    private bool isBotoesDoFiltroVisiveis;

    public string NomesDasEmpresas
    {
      get
      {
        var empresas = Cache.EmpresaCache.ListaEmpresasDistintas(Filtro.IdsEmpresas).ToList();

        // Up to three companies are listed in full; with more, only the first is shown followed by
        // e outras, so five companies give the first one's CnpjCpf and RazaoSocial plus that
        // suffix.
        if (empresas.Count <= 3)
          return empresas.Select(e => e.CnpjCpf + " - " + e.RazaoSocial).ToList().FromList(", ");

        var nome = empresas.Select(e => e.CnpjCpf + " - " + e.RazaoSocial).FirstOrDefault();
        return string.Format("{0} e outras", nome);
      }
    }
    public string DataInicial
    {
      get
      {
        // DateTime.MinValue stands for an unset date and is shown as an empty string.
        return Filtro.DataInicial == DateTime.MinValue ? string.Empty : Filtro.DataInicial.ToString("dd/MM/yyyy");
      }
      set
      {
        // Compares against the formatted text so retyping the same date does not mark the filter
        // as changed.
        if (string.Equals(DataInicial, value, StringComparison.Ordinal))
          return;

        Filtro.DataInicial = value.FormatAndParse();
        IsBotoesDoFiltroVisiveis = true;
        notify(nameof(this.DataInicial));
      }
    }
    public string DataFinal
    {
      get
      {
        return Filtro.DataFinal == DateTime.MinValue ? string.Empty : Filtro.DataFinal.ToString("dd/MM/yyyy");
      }
      set
      {
        if (string.Equals(DataFinal, value, StringComparison.Ordinal))
          return;

        Filtro.DataFinal = value.FormatAndParse();
        IsBotoesDoFiltroVisiveis = true;
        notify(nameof(this.DataFinal));
      }
    }
    public bool IncluirTermosDeAberturaEEncerramento
    {
      // Reads the backing field directly, relying on Filtro having been created already, which the
      // constructor's load does.
      get { return filtro.IncluirTermosDeAberturaEEncerramento; }
      set
      {
        if (IncluirTermosDeAberturaEEncerramento == value)
          return;

        filtro.IncluirTermosDeAberturaEEncerramento = value;
        // Applied to the loaded journal and saved at once, then the PDF is rebuilt without
        // querying the server again.
        if (livroDiario != null)
          livroDiario.IncluirTermosDeAberturaEEncerramento = value;
        Login.SetPreferencia("LivroDiarioIRPFIncluirTermosDeAberturaEEncerramento", Filtro.IncluirTermosDeAberturaEEncerramento);
        geraPdf();
        notify(nameof(this.IncluirTermosDeAberturaEEncerramento));
      }
    }
    public bool IsBotoesDoFiltroVisiveis
    {
      get { return isBotoesDoFiltroVisiveis; }
      private set
      {
        if (isBotoesDoFiltroVisiveis == value)
          return;

        isBotoesDoFiltroVisiveis = value;
        notify(nameof(this.IsBotoesDoFiltroVisiveis));
      }
    }
    public bool IsAlteracaoDeTermosHabilitada { get { return Login.PodeAcessar((int)EnumAcesso.ManutencaoModelosIrpf); } }

    public LivroDiarioIRPFViewModel(ILivroDiarioIRPFView view)
    {
      this.view = view;

      // Loading sets livroDiario, which geraPdf needs; if loading fails geraPdf returns without
      // output.
      carregaLivroDiario();
      geraPdf();
    }

    public void Atualiza()
    {
      carregaLivroDiario();
      geraPdf();
    }

    public void SelecionaEmpresas()
    {
      try
      {
        view.showWaitCursor();

        if (empresas == null)
        {
          // Active companies ordered by name; the initial selection comes from the filter at the
          // time of first construction.
          var lista = Cache.EmpresaCache.Empresas.Where(e => e.Ativa).OrderBy(e => e.RazaoSocial).ToList();
          empresas = new ExtendedSelectableListFactory().Create(lista, Filtro.IdsEmpresas);
        }

        var idsSelecionadas = view.SelecionaMultiplosItens("Selecione as empresas", empresas, Filtro.IdsEmpresas, true);
        // Null means the selection was cancelled, leaving the filter unchanged.
        if (idsSelecionadas == null)
          return;

        Filtro.IdsEmpresas = idsSelecionadas;
        IsBotoesDoFiltroVisiveis = true;
        notify(nameof(this.NomesDasEmpresas));
      }
      catch (Exception ex) { view.showMessage(ex); }
      finally { view.showDefaultCursor(); }
    }

    public void AplicaFiltro()
    {
      try
      {
        // Throws before any state changes, so on invalid input the buttons stay visible and
        // nothing is saved.
        valida();

        IsBotoesDoFiltroVisiveis = false;
        cloneDoFiltro = Filtro.Clona();

        Login.SetPreferencia("LivroDiarioIRPFDataInicial", Filtro.DataInicial);
        Login.SetPreferencia("LivroDiarioIRPFDataFinal", Filtro.DataFinal);
        Login.SetPreferencia("LivroDiarioIRPFIdsEmpresas", Filtro.IdsEmpresas);

        carregaLivroDiario();
        geraPdf();
      }
      catch (Exception ex) { view.showMessage(ex); }
    }

    public void CancelaFiltro()
    {
      IsBotoesDoFiltroVisiveis = false;
      // Copies the snapshot back into the same filter instance and notifies the bound texts so the
      // view shows the restored values.
      DataTransfer.DTO.FiltroDoLivroDiarioIRPFDTO.Copia(cloneDoFiltro, Filtro);

      notify("DataInicial");
      notify("DataFinal");
      notify("NomesDasEmpresas");
    }

    public void AlteraModeloDoTermoDeAbertura()
    {
      try
      {
        view.showWaitCursor();

        // Looks up the document template by name, with the same text given for both name
        // arguments.
        var modelo = Ferramentas.ConsultaModeloDeDocumentoPorNome(Login.SessionId, "TERMO DE ABERTURA DIÁRIO IRPF", "TERMO DE ABERTURA DIÁRIO IRPF");
        view.EditaModelo(modelo, false);
      }
      catch (Exception ex) { view.showMessage(ex); }
      finally { view.showDefaultCursor(); }
    }

    public void AlteraModeloDoTermoDeEncerramento()
    {
      try
      {
        view.showWaitCursor();

        var modelo = Ferramentas.ConsultaModeloDeDocumentoPorNome(Login.SessionId, "TERMO DE ENCERRAMENTO DIÁRIO IRPF", "TERMO DE ENCERRAMENTO DIÁRIO IRPF");
        view.EditaModelo(modelo, false);
      }
      catch (Exception ex) { view.showMessage(ex); }
      finally { view.showDefaultCursor(); }
    }

    private void valida()
    {
      // Collects every problem before throwing one exception with all messages; the year check
      // runs only when both dates are set, so December of one year to January of the next fails.
      var sb = new StringBuilder();
      if (Filtro.DataInicial == DateTime.MinValue)
        sb.AppendLine("Data inicial não informada!");

      if (Filtro.DataFinal == DateTime.MinValue)
        sb.AppendLine("Data final não informada!");

      if (Filtro.DataInicial > DateTime.MinValue && Filtro.DataFinal > DateTime.MinValue)
      {
        if (Filtro.DataInicial.Year != Filtro.DataFinal.Year)
          sb.AppendLine("Data inicial e final em anos diferentes!");
      }

      if (sb.Length > 0)
        throw new Exception(sb.ToString());
    }

    private void carregaLivroDiario()
    {
      try
      {
        view.showWaitCursor();
        // On failure livroDiario becomes null so a stale journal is not turned into a PDF.
        livroDiario = IRPFService.ConsultaLivroDiarioParaIRPF(Login.SessionId, Filtro);
      }
      catch (Exception ex) { livroDiario = null; view.showMessage(ex); }
      finally { view.showDefaultCursor(); }
    }

    private void geraPdf()
    {
      try
      {
        if (livroDiario == null)
          return;

        view.showWaitCursor();
        // The builder's output is written by FileWriter, and the returned path is handed to the
        // view for display.
        var path = FileWriter.Write(LivroDiarioIRPFPdfBuilder.GeraPdf(livroDiario));
        view.ExibeDiario(path);
      }
      catch (Exception ex) { view.showMessage(ex); }
      finally { view.showDefaultCursor(); }
    }
  }
}
