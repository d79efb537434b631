/*
 * Presents the IRPF fiscal entries that match a saved filter as a bindable list of Detalhe rows
 * ending with a Total row. It runs add, edit, delete, view, copy and related-accounting-entry
 * actions against that list. The filter is restored from the user preference or created and saved,
 * then posted to fetch entries, and the result is rebuilt into rows with company names taken from
 * the company cache. Row actions receive a grid index and ignore the last index, because that is
 * the Total row. New rows are inserted just before it so the total stays last.
 */
using DataTransfer.DTO;
using Facilities.Caches;
using Facilities.classes;
using SOLLANEX.Interfaces;
using Infra.Type;
using Newtonsoft.Json;
using Presentation.Infra.Images;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using WebserviceClients.Rest;
using WebserviceClients.Services;

namespace SOLLANEX.ViewModels
{
  public class LancamentosIRPFViewModel : GRBase.viewModel.VmBase
  {
    private readonly ILancamentosIRPFView view;
    /// <summary>
    /// Shared by every action and by the Total row, which holds a reference to this same list to
    /// compute its sum, so the Total row must remain the last element.
    /// </summary>
    private readonly ExtendedBindingList<Detalhe> detalhes = new ExtendedBindingList<Detalhe>();
    /// <summary>
    /// Active filter; Filtra copies edited values into this same instance rather than replacing it.
    /// </summary>
    private FiltroDeLancamentosIRPFDTO filtro;
    /// <summary>
    /// Last fetched result; carregaLancamentos reads its Lancamentos to build the rows.
    /// </summary>
    private LancamentosIRPFDTO lancamentos;
    private string textoBusca;

    public ExtendedBindingList<Detalhe> Detalhes { get { return detalhes; } }

    public string TextoBusca
    {
      get { return textoBusca; }
      set
      {
        // Ordinal equality skips the notification and the search when the same text is written
        // back.
        if (string.Equals(textoBusca, value, StringComparison.Ordinal))
          return;

        textoBusca = value;
        notify(nameof(this.TextoBusca));
        detalhes.Search(textoBusca);
      }
    }

    /// <summary>
    /// Read from the cached system parameters on every access, not stored here.
    /// </summary>
    public DateTime DataImplantacaoSaldo { get { return Cache.ParametroDeSistemaCache.ValorDeParametroAsDateTime("DATA_IMPLANTACAO_SALDO_CONTABIL"); } }

    /// <summary>
    /// Evaluated on each access; Altera passes its negation to EditaLancamentoFiscal, the flag
    /// Consulta always sets to true.
    /// </summary>
    public bool IsAlteracaoPermitida { get { return Login.PodeAcessar((int)EnumAcesso.ManutencaoLancamentosIrpf); } }

    public LancamentosIRPFViewModel(ILancamentosIRPFView view)
    {
      this.view = view;

      // Order matters: the filter must exist before the fetch, and the fetch must set lancamentos
      // before rows are built.
      inicializaFiltro();
      recuperaLancamentos();
      carregaLancamentos();
    }

    public void Atualiza()
    {
      // Refreshes only the company cache so the names resolved in carregaLancamentos reflect
      // current company data.
      Cache.Atualiza(new List<CacheBase> { Cache.EmpresaCache });
      recuperaLancamentos();
      carregaLancamentos();
    }

    public void Filtra()
    {
      try
      {
        view.showWaitCursor();

        // Editing a clone lets a cancelled dialog return without touching the active filter.
        var clone = filtro.Clona();
        if (!view.EditaFiltro(clone))
          return;
        FiltroDeLancamentosIRPFDTO.Copia(clone, filtro);

        // Saved under the same key inicializaFiltro reads, so the next opening reuses this filter.
        var filtroStr = JsonConvert.SerializeObject(filtro);
        Login.SetPreferencia("FiltroDeLancamentosIrpf", filtroStr);

        recuperaLancamentos();
        carregaLancamentos();
      }
      catch (Exception ex) { view.showMessage(ex); }
      finally { view.showDefaultCursor(); }
    }

    public void Ordena(string nomeDaPropriedade)
    {
      try
      {
        view.showWaitCursor();
        detalhes.Sort(nomeDaPropriedade);
      }
      catch (Exception ex) { view.showMessage(ex); }
      finally { view.showDefaultCursor(); }
    }

    public void Inclui()
    {
      try
      {
        // Company comes from the ID_EMPRESA preference, falling back to the first cached company;
        // the date is today marked as UTC, with one zero debit and one zero credit partida.
        var lancamento = new LancamentoIRPFDTO
        {
          IdEmpresa = Login.GetPreferenciaAsInt("ID_EMPRESA", Cache.EmpresaCache.Empresas.FirstOrDefault().Id),
          DataReferencia = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc),
          Partidas = new List<LancamentoIRPFDTO.Partida>
                 {
                     new LancamentoIRPFDTO.Partida { ValorDebito     = 0M },
                     new LancamentoIRPFDTO.Partida { ValorCredito    = 0M },
                 },
        };

        var empresa = Cache.EmpresaCache.Consulta(lancamento.IdEmpresa);
        lancamento.NomeDaEmpresa = empresa == null ? string.Empty : empresa.Nome;

        if (!view.EditaLancamentoFiscal(lancamento, false))
          return;

        var lancamentoDaLista = new LancamentosIRPFDTO.Lancamento();
        adapta(lancamento, lancamentoDaLista);

        // Count - 1 places the new row right before Total; with 3 entries plus Total, Count is 4,
        // the row goes to index 3 and Total moves to index 4.
        detalhes.Insert(detalhes.Count - 1, new Detalhe(lancamentoDaLista));
      }
      catch (Exception ex) { view.showMessage(ex); }
      finally { view.showDefaultCursor(); }
    }

    public void Altera(int indice)
    {
      try
      {
        // The last index is the Total row, which has no entry behind it.
        if (indice == detalhes.Count - 1)
          return;

        var detalhe = detalhes[indice];

        view.showWaitCursor();
        // The row holds only summary fields, so the full entry with its partidas is fetched before
        // editing.
        var lancamento = IRPFService.ConsultaLancamento(Login.SessionId, detalhe.Id.GetValueOrDefault());
        view.showDefaultCursor();

        if (!view.EditaLancamentoFiscal(lancamento, !IsAlteracaoPermitida))
          return;

        // The existing list item is updated in place, so only a binding reset is needed to refresh
        // the grid.
        adapta(lancamento, detalhe.Lancamento);
        detalhes.ResetBindings();
      }
      catch (ArgumentOutOfRangeException) { /* ignorando erro de DataGridView desatualizado */ }
      catch (Exception ex) { view.showMessage(ex); }
      finally { view.showDefaultCursor(); }
    }

    public void Exclui(int indice)
    {
      try
      {
        if (indice == detalhes.Count - 1)
          return;

        var detalhe = detalhes[indice];
        // Entries with IdOrigem came from the management accounting, so the confirmation warns
        // about that.
        var msg = !detalhe.IdOrigem.HasValue ? "Confirma a exclusão?" : "Lançamento originado na contabilidade gerencial. Confirma a exclusão?";
        if (!view.Confirma(msg))
          return;

        view.showWaitCursor();

        // Server deletion runs first; the row is removed only if it did not throw.
        IRPFService.ExcluiLancamento(Login.SessionId, detalhe.Lancamento.Id);
        detalhes.Remove(detalhe);
      }
      catch (ArgumentOutOfRangeException)
      { /* ignorando erro de DataGridView desatualizado */ }
      catch (Exception ex) { view.showMessage(ex); }
      finally { view.showDefaultCursor(); }
    }

    public void Consulta(int indice)
    {
      try
      {
        if (indice == detalhes.Count - 1)
          return;

        var detalhe = detalhes[indice];

        view.showWaitCursor();
        var lancamento = IRPFService.ConsultaLancamento(Login.SessionId, detalhe.Id.Value);
        view.showDefaultCursor();

        // Opened with the flag set to true; the dialog's result is not used.
        view.EditaLancamentoFiscal(lancamento, true);
      }
      catch (ArgumentOutOfRangeException)
      { /* ignorando erro de DataGridView desatualizado */ }
      catch (Exception ex) { view.showMessage(ex); }
      finally { view.showDefaultCursor(); }
    }

    public void Copia(int indice)
    {
      try
      {
        if (indice == detalhes.Count - 1)
          return;

        var detalhe = detalhes[indice];

        view.showWaitCursor();
        var dto = IRPFService.ConsultaLancamento(Login.SessionId, detalhe.Id.Value).Clona();
        view.showDefaultCursor();

        // Zeroing the ids and clearing IdOrigem makes the copy a new entry with no link to the
        // source or its origin; each partida loses its own and provisioning ids for the same
        // reason.
        dto.Id = 0;
        dto.IdOrigem = null;

        foreach (var p in dto.Partidas)
        {
          p.Id = 0;
          p.IdLancamento = 0;
          p.IdLancamentoProvisao = 0;
          p.IdPartidaProvisao = 0;
        }

        if (!view.EditaLancamentoFiscal(dto, false))
          return;

        var lancamentoDaLista = new LancamentosIRPFDTO.Lancamento();
        adapta(dto, lancamentoDaLista);
        detalhes.Insert(detalhes.Count - 1, new Detalhe(lancamentoDaLista));
      }
      catch (Exception ex) { view.showMessage(ex); }
      finally { view.showDefaultCursor(); }
    }

    public void ConsultaLancamentosContabeis(int indice)
    {
      try
      {
        if (indice == detalhes.Count - 1)
          return;

        var detalhe = detalhes[indice];

        view.showWaitCursor();
        var lancamentos = ContabilidadeGerencial.ListaLancamentosContabeisRelacionadasALancamentoFiscal(Login.SessionId, detalhe.Id.GetValueOrDefault());
        view.showDefaultCursor();

        // An empty result is reported through the general catch as a message.
        if (!lancamentos.Any())
          throw new Exception("Nenhum lançamento encontrado!");

        // A single result is shown directly; several are offered for choice, and a null choice
        // means the user cancelled.
        var lancamento = lancamentos.Length == 1 ? lancamentos.First() : view.SelecionaLancamentoContabil(lancamentos);
        if (lancamento == null)
          return;

        view.ApresentaLancamentoContabil(lancamento);
      }
      catch (ArgumentOutOfRangeException)
      { /* ignorando erro de DataGridView desatualizado */ }
      catch (Exception ex) { view.showMessage(ex); }
      finally { view.showDefaultCursor(); }
    }

    private void inicializaFiltro()
    {
      // A stored preference wins; otherwise the default covers the last month up to today for
      // every cached company and is saved at once.
      var filtroStr = Login.GetPreferencia("FiltroDeLancamentosIrpf");
      if (filtroStr != null)
      {
        filtro = JsonConvert.DeserializeObject<FiltroDeLancamentosIRPFDTO>(filtroStr);
        return;
      }

      filtro = new FiltroDeLancamentosIRPFDTO
      {
        DataInicial = DateTime.Today.AddMonths(-1),
        DataFinal = DateTime.Today,
        IsConsiderarDataInicial = true,
        IsConsiderarDataFinal = true,
        IdsEmpresas = Cache.EmpresaCache.Empresas.Select(e => e.Id).ToList()
      };

      filtroStr = JsonConvert.SerializeObject(filtro);
      Login.SetPreferencia("FiltroDeLancamentosIrpf", filtroStr);
    }

    private void recuperaLancamentos()
    {
      try
      {
        view.showWaitCursor();
        // The filter is the request body; on failure a new DTO replaces the result so
        // carregaLancamentos still has an object to read.
        lancamentos = RestClient.Post<LancamentosIRPFDTO>("IrpfAPI/Lancamentos/Lista", filtro);
        view.showDefaultCursor();
      }
      catch (Exception ex) { lancamentos = new LancamentosIRPFDTO(); view.showMessage(ex); }
      finally { view.showDefaultCursor(); }
    }

    private void carregaLancamentos()
    {
      try
      {
        Detalhes.ClearAll();
        // Change events are paused while rows are added and re-enabled before a single
        // ResetBindings, so the grid redraws once.
        Detalhes.RaiseListChangedEvents = false;

        foreach (var l in lancamentos.Lancamentos)
        {
          var empresa = Cache.EmpresaCache.Consulta(l.IdEmpresa);
          // Names come from the cache, not the server; an unknown company id leaves the name null.
          l.NomeDaEmpresa = empresa == null ? null : empresa.Nome;
          Detalhes.AddItem(new Detalhe(l));
        }

        // Added last so that Total.Valor can skip it by dropping the final element.
        Detalhes.AddItem(new Total(detalhes));

        Detalhes.RaiseListChangedEvents = true;
        Detalhes.ResetBindings();
      }
      catch (Exception ex) { view.showMessage(ex); }
      finally { view.showDefaultCursor(); }
    }

    /// <summary>
    /// Copies only header fields; partidas and the update timestamps read by Detalhe.Mensagem are
    /// left as they were on the list item.
    /// </summary>
    private void adapta(LancamentoIRPFDTO dto, LancamentosIRPFDTO.Lancamento lancamento)
    {
      lancamento.DataReferencia = dto.DataReferencia;
      lancamento.Historico = dto.Historico;
      lancamento.Id = dto.Id;
      lancamento.IdEmpresa = dto.IdEmpresa;
      lancamento.IdOrigem = dto.IdOrigem;
      lancamento.NomeDaEmpresa = dto.NomeDaEmpresa;
      lancamento.NumeroDocumento = dto.NumeroDocumento;
      lancamento.Valor = dto.Valor;
    }

    /// <summary>
    /// Read-only row wrapper around a list item; members are virtual so Total can blank them.
    /// </summary>
    public class Detalhe : GRBase.viewModel.VmBase
    {
      private readonly LancamentosIRPFDTO.Lancamento lancamento;

      public virtual LancamentosIRPFDTO.Lancamento Lancamento { get { return lancamento; } }

      public virtual int? Id { get { return lancamento.Id; } }
      public virtual DateTime? DataReferencia { get { return lancamento.DataReferencia; } }
      public virtual string NomeDaEmpresa { get { return lancamento.NomeDaEmpresa; } }
      public virtual string Historico { get { return lancamento.Historico; } }
      public virtual string NumeroDocumento { get { return lancamento.NumeroDocumento; } }

      public virtual int? IdOrigem { get { return lancamento.IdOrigem; } }

      public virtual decimal Valor { get { return lancamento.Valor; } }

      /// <summary>
      /// Null without an origin; otherwise warns when the origin's update time is missing or later
      /// than this entry's. If DataEHoraAtualizacao is null the lifted comparison is false, so no
      /// message is returned.
      /// </summary>
      public virtual string Mensagem
      {
        get
        {
          if (!Lancamento.IdOrigem.HasValue)
            return null;

          if (!Lancamento.DataEHoraAtualizacaoOrigem.HasValue)
            return "O lançamento gerencial de origem foi excluído!";

          return Lancamento.DataEHoraAtualizacaoOrigem > Lancamento.DataEHoraAtualizacao ? "O lançamento gerencial de origem foi modificado após o encerramento da contabilidade fiscal"
                                                                                          : null;
        }
      }
      public virtual bool IsContemMensagem { get { return Mensagem != null; } }

      /// <summary>
      /// Rows without a message get a transparent bitmap instead of the alert icon.
      /// </summary>
      public virtual Image Imagem { get { return !IsContemMensagem ? TransparentBitmap.Bitmap : GRBase.Properties.Resources.alert_circle_outline; } }

      public Detalhe() { }

      public Detalhe(LancamentosIRPFDTO.Lancamento lancamento)
      {
        this.lancamento = lancamento;
      }
    }

    /// <summary>
    /// Summary row with every field except Valor null, which is why row actions guard its index
    /// before reading Id.
    /// </summary>
    public class Total : Detalhe
    {
      private readonly IEnumerable<Detalhe> lancamentos;

      public override LancamentosIRPFDTO.Lancamento Lancamento { get { return null; } }

      public override int? Id { get { return null; } }
      public override DateTime? DataReferencia { get { return null; } }
      public override string NomeDaEmpresa { get { return null; } }
      public override string Historico { get { return null; } }
      public override string NumeroDocumento { get { return null; } }

      public override int? IdOrigem { get { return null; } }

      public override decimal Valor
      {
        get
        {
          // Drops the last element, which is this Total row itself; entries of 10, 20 and 30 plus
          // Total give Count 4, Take 3, sum 60. Recomputed on each read, so it follows inserts and
          // removals.
          var count = lancamentos.Count() - 1;
          return lancamentos.Take(count).Sum(l => l.Valor);
        }
      }

      public override string Mensagem { get { return null; } }
      public override bool IsContemMensagem { get { return false; } }

      public override Image Imagem { get { return TransparentBitmap.Bitmap; } }

      public Total(IEnumerable<Detalhe> lancamentos)
      {
        this.lancamentos = lancamentos;
      }
    }
  }
}
