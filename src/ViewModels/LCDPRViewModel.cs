/*
 * Loads an LCDPR book for a filter of companies, period and scope, and shows its entries as a
 * bindable list. The list is framed by an opening-balance row at the top and a live summary row at
 * the bottom. Edits to the filter change Filtro in place and show apply/cancel buttons.
 * AplicaFiltro saves the filter as a JSON preference and reloads through recuperaLivroCaixa and
 * then carregaLivroCaixa; that order matters because the second builds rows from the livroCaixa
 * that the first fills. Row actions take view indices and call remote services, then either reload
 * the book or patch the DTOs in place and reset bindings, while text search and column autofilters
 * rebuild Itens around the two framing rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DataTransfer.DTO;
using Facilities.Caches;
using GRBase;
using SOLLANEX.Interfaces;
using DataTransfer.Command;
using Facilities.classes;
using Domain.selectable;
using Services = WebserviceClients.Services;
using Newtonsoft.Json;
using WebserviceClients.Rest;
using SOLLANEX.Writers;
using Constants.VO;
using Infra.Type;
using Infra.TypeExtension;
using Constants;

namespace SOLLANEX.ViewModels
{
	public class LCDPRViewModel : GRBase.viewModel.VmBase
	{
		#region Interface Properties

		/// <summary>
		/// Wraps one LCDPRDTO.Item and exposes its fields as virtual read-only properties so the
		/// framing rows can override them. The parameterless constructor leaves Item null, and the
		/// row actions below use that null to skip framing rows.
		/// </summary>
		public class ItemVM : GRBase.viewModel.VmBase
		{
			public LCDPRDTO.Item Item { get; }

			public virtual int? IdLancamento => Item.IdLancamento;

			public virtual DateTime? DataReferencia => Item.DataReferencia;

			public virtual string NomeDaEmpresa => Item.NomeDaEmpresa;

			public virtual int? IdMovimentacaoFinanceira => Item.IdMovimentacaoFinanceira;

			/// <summary>
			/// Account code 999 gets a fixed label. Otherwise the bank name is shown, falling back
			/// to the account type when the name is null.
			/// </summary>
			public virtual string NomeDoBanco => Item.CodConta == 999 ? "NUMERÁRIO EM TRÂNSITO" : Item.NomeDoBanco ?? Item.TipoDeConta;

			public virtual string NumeroDaContaCorrente => Item.NumeroDaContaCorrente;

			public virtual string NumeroDocumento => Item.NumeroDocumento;

			/// <summary>
			/// The null-conditional yields null when Tipo finds no type for the code.
			/// </summary>
			public virtual string NomeDoTipoDeDocumento => TipoDeDocumentoLCDPRVO.Tipo(Item.CodigoDoTipoDeDocumento)?.Nome;

			/// <summary>
			/// The "##000" format pads the id to at least three digits, e.g. id 7 with name "Sede"
			/// gives "007 - Sede", while id 1234 stays "1234".
			/// </summary>
			public virtual string DescricaoDoImovelRural =>  Item.IdImovelRural == null ? null : $"{Item.IdImovelRural:##000} - {Item.NomeDoImovelRural}";

			public virtual string Origem => Item.Origem;

			public virtual string Historico => Item.Historico;

			public virtual int? IdClienteFornecedor => Item.IdClienteFornecedor;

			public virtual string IdPartic => Item.IdPartic == "00000000000000" ? null : Item.IdPartic.FormataCnpjCpf();

			public virtual string NomeDoClienteFornecedor => Item.NomeDoClienteFornecedor;

			public virtual int? TipoLanc => Item.TipoLanc;

			public virtual decimal? ValorEntrada => Item.ValorEntrada;

			public virtual decimal? ValorSaida => Item.ValorSaida;

			public virtual decimal Saldo => Item.Saldo;

			public ItemVM()
			{
			}

			public ItemVM(LCDPRDTO.Item item) => this.Item = item;
		}

		/// <summary>
		/// Opening-balance row, always inserted first. Its Item stays null, and every column is
		/// null except a fixed Historico and a zero Saldo.
		/// </summary>
		public class SaldoInicialVM : ItemVM
		{
			public override int? IdLancamento => null;
			public override DateTime? DataReferencia => null;
			public override string NomeDaEmpresa => null;
			public override int? IdMovimentacaoFinanceira => null;
			public override string NomeDoBanco => null;
			public override string NumeroDaContaCorrente => null;
			public override string NumeroDocumento => null;
			public override string NomeDoTipoDeDocumento => null;
			public override string DescricaoDoImovelRural => null;
			public override string Origem => null;
			public override string Historico => "SALDO INICIAL";
			public override int? IdClienteFornecedor => null;
			public override string IdPartic => null;
			public override string NomeDoClienteFornecedor => null;
			public override int? TipoLanc => null;
			public override decimal? ValorEntrada => null;
			public override decimal? ValorSaida => null;
			public override decimal Saldo => 0;
		}

		/// <summary>
		/// Summary row appended last. It keeps a reference to the very list it sits in, so its
		/// totals are recomputed on every read from whatever rows that list holds at the time,
		/// including after searches and filters.
		/// </summary>
		public class SumarioVM : ItemVM
		{
			private readonly ExtendedBindingList<ItemVM> itensVM;

			public override int? IdLancamento => null;
			public override DateTime? DataReferencia => null;
			public override string NomeDaEmpresa => null;
			public override int? IdMovimentacaoFinanceira => null;
			public override string NomeDoBanco => null;
			public override string NumeroDaContaCorrente => null;
			public override string NumeroDocumento => null;
			public override string NomeDoTipoDeDocumento => null;
			public override string DescricaoDoImovelRural => null;
			public override string Origem => null;
			public override string Historico => null;
			public override int? IdClienteFornecedor => null;
			public override string IdPartic => null;
			public override string NomeDoClienteFornecedor => null;

			/// <summary>
			/// Rows with a null Item (the opening balance and this summary itself) are left out, so
			/// only real entries are totalled.
			/// </summary>
			public IEnumerable<LCDPRDTO.Item> Itens => itensVM.Where(i => i.Item != null).Select(i => i.Item);

			public override int? TipoLanc => null;
			public override decimal? ValorEntrada
			{
				get
				{
					try
					{
						// Sum over decimal? skips nulls and gives 0 for no rows, so exit-only
						// entries add nothing here. Any exception, such as overflow, is turned
						// into 0 rather than reaching the grid binding.
						return Itens.Sum(i => i.ValorEntrada);
					}
					catch (Exception)
					{
						return 0;
					}
				}
			}

			public override decimal? ValorSaida
			{
				get
				{
					try
					{
						return Itens.Sum(i => i.ValorSaida);
					}
					catch (Exception)
					{
						return 0;
					}
				}
			}

			public override decimal Saldo
			{
				get
				{
					try
					{
						// Shows the running balance already stored on the last real entry; nothing
						// is summed. Last throws on an empty sequence, e.g. when a search matches
						// nothing, and the catch turns that into 0.
						return Itens.Last().Saldo;
					}
					catch (Exception)
					{
						return 0;
					}
				}
			}

			public SumarioVM(ExtendedBindingList<ItemVM> itensVM)
			{
				this.itensVM = itensVM;
			}
		}

		#endregion

		#region Attributes
		private readonly ILCDPRView view;
		private LCDPRDTO livroCaixa;
		private FiltroDoLCDPRDTO filtro;
		/// <summary>
		/// Snapshot of the last applied filter; CancelaFiltro copies it back into Filtro.
		/// </summary>
		private FiltroDoLCDPRDTO cloneDoFiltro;
		private List<EmpresaDTO> empresas;
		private string textoParaBusca;
		/// <summary>
		/// Its original data holds only real entries, never the framing rows. It drives the column
		/// autofilters.
		/// </summary>
		private readonly FilterManager<ItemVM> filterManager = new FilterManager<ItemVM>();
		private ImoveisRuraisDTO imoveisRurais;
		private bool isBotoesDoFiltroVisiveis;
		#endregion

		#region Properties

		/// <summary>
		/// Sorted by RazaoSocial on first read and then cached for the life of this view model.
		/// </summary>
		public List<EmpresaDTO> Empresas
		{
			get
			{
				if (empresas != null)
					return empresas;

				empresas = Cache.EmpresaCache.Empresas
					.OrderBy(e => e.RazaoSocial)
					.ToList();

				return empresas;
			}
		}

		/// <summary>
		/// Loaded once on first read. On failure the error is shown and an empty list is cached, so
		/// there is no retry for the life of this view model.
		/// </summary>
		public ImoveisRuraisDTO ImoveisRurais
		{
			get
			{
				if (imoveisRurais != null)
					return imoveisRurais;

				try
				{
					view.showWaitCursor();
					imoveisRurais = Services.Imobilizado.ListaImoveisRurais(Login.SessionId, new FiltroDeImoveisRuraisDTO());
				}
				catch (Exception ex)
				{
					view.showMessage(ex);
					imoveisRurais = new ImoveisRuraisDTO { Itens = new List<ImoveisRuraisDTO.Item>() };
				}
				finally
				{
					view.showDefaultCursor();
				}

				return imoveisRurais;
			}
		}

		public ExtendedBindingList<ItemVM> Itens { get; } = new ExtendedBindingList<ItemVM>();

		public string TextoParaBusca
		{
			get => textoParaBusca;

			set
			{
				// Ordinal comparison, so only a real change of text starts a new search.
				if (string.Equals(textoParaBusca, value, StringComparison.Ordinal))
					return;

				textoParaBusca = value;
				notify("TextoParaBusca");

				pesquisaItens();
			}
		}

		/// <summary>
		/// First read builds the filter either from the saved JSON preference or from defaults. The
		/// defaults are the first cached company, January 1 of the current year to today, and scope
		/// "Individual". Later reads return the same instance, which the Seleciona methods change
		/// in place.
		/// </summary>
		public FiltroDoLCDPRDTO Filtro
		{
			get
			{
				if (filtro != null)
					return filtro;

				var filtroStr = Login.GetPreferencia<string>("FiltroDoLCDPR", null);

				if (filtroStr == null)
				{
					filtro = new FiltroDoLCDPRDTO
					{
						IdsEmpresas = new List<int> { Cache.EmpresaCache.Empresas.First().Id },
						Periodo = new BasicPeriodoDTO
						{
							ConsiderarDataFinal = true,
							ConsiderarDataInicial = true,
							DataFinal = DateTime.Today,
							DataInicial = new DateTime(DateTime.Today.Year, 1, 1)
						},
						Abrangencia = "Individual"
					};
				}
				else
				{
					filtro = JsonConvert.DeserializeObject<FiltroDoLCDPRDTO>(filtroStr);
					// Each null part of a stored preference gets the same default as the
					// no-preference branch, so a partial saved filter still loads.
					filtro.IdsEmpresas = filtro.IdsEmpresas ?? new List<int> { Cache.EmpresaCache.Empresas.First().Id };

					filtro.Periodo = filtro.Periodo ?? new BasicPeriodoDTO
					{
						ConsiderarDataFinal = true,
						ConsiderarDataInicial = true,
						DataFinal = DateTime.Today,
						DataInicial = new DateTime(DateTime.Today.Year, 1, 1)
					};

					filtro.Abrangencia = filtro.Abrangencia ?? "Individual";
				}

				// Taken on first build so that CancelaFiltro has a state to return to even before
				// any apply.
				cloneDoFiltro = filtro.Clona();

				return filtro;
			}
		}

		/// <summary>
		/// The setter is private. It turns on when any filter part is edited and off when the
		/// filter is applied or cancelled.
		/// </summary>
		public bool IsBotoesDoFiltroVisiveis
		{
			get => isBotoesDoFiltroVisiveis;

			private set
			{
				if (isBotoesDoFiltroVisiveis == value)
					return;

				isBotoesDoFiltroVisiveis = value;
				notify("IsBotoesDoFiltroVisiveis");
			}
		}

		#endregion

		#region Construtores

		public LCDPRViewModel(ILCDPRView view)
		{
			this.view = view;

			// Fetch first, then build rows from the fetched book.
			recuperaLivroCaixa();
			carregaLivroCaixa();
		}

		#endregion

		#region Public methods

		/// <summary>
		/// One selected company shows its name; several show the first name plus a count of the
		/// rest, e.g. three companies give "A + 2".
		/// </summary>
		public string NomesDasEmpresas
		{
			get
			{
				var nomes = Empresas.Where(e => Filtro.IdsEmpresas.Contains(e.Id)).Select(e => e.RazaoSocial).ToList();
				if (nomes.Count != 1)
					return $"{nomes.First()} + {nomes.Count - 1}";

				return nomes.First();
			}
		}

		public string DescricaoDoPeriodo => Filtro.Periodo.Descricao;

		public string DescricaoDaAbrangencia => Filtro.Abrangencia;

		/// <summary>
		/// Built fresh on every read, pairing each label with its current description.
		/// </summary>
		public Dictionary<string, string> DescricoesDosFiltros => new Dictionary<string, string>
		{
			{ "Empresa: ", NomesDasEmpresas },
			{ "Período: ", DescricaoDoPeriodo },
			{ "Abrangência: ", DescricaoDaAbrangencia }
		};

		/// <summary>
		/// Each permission is asked of Login.PodeAcessar on every read, so it follows the current
		/// login's rights.
		/// </summary>
		public bool IsExportacaoHabilitada => Login.PodeAcessar(962);

		public bool IsVinculacaoDeClienteFornecedorHabilitada => Login.PodeAcessar(969);

		public bool IsAtribuicaoDeTipoDeDocumentoHabilitada => Login.PodeAcessar(970);

		public bool IsVinculacaoDeImovelRuralHabilitada => Login.PodeAcessar(976);

		public bool IsAlteracaoHabilitada => Login.PodeAcessar((int)EnumAcesso.ManutencaoLancamentosIrpf);

		public bool IsExclusaoHabilitada => Login.PodeAcessar(769);


		/// <summary>
		/// The dialog returns null on cancel, which leaves the filter unchanged. Accepting only
		/// changes Filtro; no data is reloaded until AplicaFiltro runs.
		/// </summary>
		public void SelecionaEmpresas()
		{
			try
			{
				view.showWaitCursor();

				var empresasSelecionadas = view.SelecionaEmpresas(Empresas, Filtro.IdsEmpresas);
				if (empresasSelecionadas == null)
					return;

				Filtro.IdsEmpresas = empresasSelecionadas.Select(e => e.Id).ToList();
				notify("NomesDasEmpresas");

				IsBotoesDoFiltroVisiveis = true;
			}
			catch (Exception ex)
			{
				view.showMessage(ex);
			}
			finally
			{
				view.showDefaultCursor();
			}
		}

		public void SelecionaPeriodo()
		{
			try
			{
				view.showWaitCursor();

				// Edits a clone so a cancelled dialog leaves the filter untouched. Copy then
				// writes the result into the existing Periodo instance.
				var cloneDoPeriodo = Filtro.Periodo.Clone();
				if (!view.EditaPeriodo(cloneDoPeriodo))
					return;

				BasicPeriodoDTO.Copy(cloneDoPeriodo, Filtro.Periodo);
				notify("DescricaoDoPeriodo");

				IsBotoesDoFiltroVisiveis = true;
			}
			catch (Exception ex)
			{
				view.showMessage(ex);
			}
			finally
			{
				view.showDefaultCursor();
			}
		}

		public void SelecionaAbrangencia()
		{
			try
			{
				view.showWaitCursor();

				// The chosen option's Caption text is what gets stored in Abrangencia.
				var lista = new ExtendedSelectableListFactory().Create(Constants.Constants.AbrangenciasDoLCDPR.Valores);

				var selecionado = view.SelecionaItem("Selecione a abrangência", selectableList: lista);
				if (selecionado == null)
					return;

				Filtro.Abrangencia = selecionado.Caption;
				notify("DescricaoDaAbrangencia");

				IsBotoesDoFiltroVisiveis = true;
			}
			catch (Exception ex)
			{
				view.showMessage(ex);
			}
			finally
			{
				view.showDefaultCursor();
			}
		}

		public void AplicaFiltro()
		{
			try
			{
				IsBotoesDoFiltroVisiveis = false;

				// Snapshot taken at apply time so that a later cancel returns to this applied
				// state.
				cloneDoFiltro = Filtro.Clona();

				Login.SetPreferencia("FiltroDoLCDPR", JsonConvert.SerializeObject(Filtro));

				recuperaLivroCaixa();
				carregaLivroCaixa();

				if (!string.IsNullOrWhiteSpace(textoParaBusca))
					pesquisaItens();
			}
			catch (Exception ex)
			{
				view.showMessage(ex);
			}
		}

		public void CancelaFiltro()
		{
			IsBotoesDoFiltroVisiveis = false;

			// Copies the snapshot into the live filter object rather than replacing it. There is
			// no reload because the shown data still matches the snapshot.
			FiltroDoLCDPRDTO.Copia(cloneDoFiltro, Filtro);
			notify("NomesDasEmpresas");
			notify("DescricaoDoPeriodo");
			notify("DescricaoDaAbrangencia");
		}

		/// <summary>
		/// Refreshing reuses the full apply path, so it also saves the current filter as the
		/// preference.
		/// </summary>
		public void Atualiza() => AplicaFiltro();

		public void ExportaLayoutRFB()
		{
			try
			{
				// Throwing here sends the refusal through the same catch, which shows it as a
				// message.
				if (!IsExportacaoHabilitada)
					throw new Exception("Sem permissão!");

				view.Exporta(livroCaixa);
			}
			catch (Exception ex)
			{
				view.showMessage(ex);
			}
		}

		public void ExportaLayoutAlterData()
		{
			try
			{
				// Both checks are gathered so the user sees every failure at once. This layout
				// needs exactly one company and a non-group scope.
				var sb = new StringBuilder();

				if (Filtro.IdsEmpresas.Count != 1)
					sb.AppendLine("Para esta operação, selecione apenas um contribuinte!");

				if (Filtro.IsGrupo)
					sb.AppendLine("Para esta operação, selecione a opção INDIVIDUAL!");

				if (sb.Length > 0)
					throw new Exception(sb.ToString());

				view.showWaitCursor();
				// The cursor is reset before the save dialog opens; the finally block resets it
				// again for every exit path.
				var livroCaixaLayoutAlterData = RestClient.Post<LCDPRLayoutAlterDataDTO>("IrpfAPI/LCDPR/ListaLCDPRLayoutAlterData", Filtro);
				view.showDefaultCursor();

				var fileName = view.ApresentaSaveDialog(
					string.Format("LCDPR {0} - {1}.xls", (livroCaixa.MaiorData ?? DateTime.Today).Year, livroCaixa.Empresas.First().RazaoSocial));

				if (fileName == null)
					return;

				view.showWaitCursor();

				new LCDPRLayoutAlterDataExcelWriter().Write(livroCaixaLayoutAlterData, fileName);
				view.showInfo("Concluído!");
			}
			catch (Exception ex)
			{
				view.showMessage(ex);
			}
			finally
			{
				view.showDefaultCursor();
			}
		}

		/// <summary>
		/// Returns the row indices to keep selected. After a link the book is reloaded and rows can
		/// move, so it returns the new positions of the linked entries. On cancel, when no real
		/// rows are selected, or on error, it returns the incoming indices.
		/// </summary>
		public IEnumerable<int> VinculaClienteFornecedor(IEnumerable<int> indices)
		{
			try
			{
				if (!IsVinculacaoDeClienteFornecedorHabilitada)
					throw new Exception("Sem permissão!");

				ValidadorDeIndices.Valida(indices);

				// Framing rows have a null Item and are dropped here. An
				// ArgumentOutOfRangeException from a bad index is caught below and returns the
				// incoming indices with no message.
				var lancamentos = indices.Select(i => Itens[i]).Where(i => i.Item != null).Select(i => i.Item).ToList();

				var idsLancamentos = lancamentos.Select(i => i.IdLancamento).ToArray();
				if (!idsLancamentos.Any())
					return indices;

				var lista = Cache.ClienteFornecedorCache.ClientesFornecedores.OrderBy(c => c.Nome).ToList();

				var selectableList = new ExtendedSelectableListFactory().Create(lista);

				var selecionado = view.SelecionaItem("Selecione o cliente/fornecedor", selectableList);
				if (selecionado == null)
					return indices;

				var cf = (ClienteFornecedorDTO)selecionado.Objeto;

				view.showWaitCursor();
				Services.IRPFService.VinculaLancamentosDoLCDPRaClienteFornecedor(Login.SessionId, idsLancamentos, cf.Id);

				recuperaLivroCaixa();
				carregaLivroCaixa();

				// The query is deferred, so IndexOf runs against Itens only when the caller
				// enumerates the result.
				return Itens
					.Where(i =>
						i.IdLancamento != null &&
						idsLancamentos.Contains(i.IdLancamento.Value))
					.Select(i => Itens.IndexOf(i));
			}
			catch (ArgumentOutOfRangeException aex)
			{
				return indices;
			}
			catch (Exception ex)
			{
				view.showMessage(ex);
				return indices;
			}
			finally
			{
				view.showDefaultCursor();
			}
		}

		/// <summary>
		/// The list of properties is fetched for one company id only, so all selected entries must
		/// belong to companies that share a single CnpjCpf.
		/// </summary>
		public void VinculaImovelRural(IEnumerable<int> indices)
		{
			try
			{
				if (!IsVinculacaoDeImovelRuralHabilitada)
					throw new Exception("Sem permissão!");

				ValidadorDeIndices.Valida(indices);

				var lancamentos = indices.Select(i => Itens[i]).Where(i => i.Item != null).Select(i => i.Item).ToList();

				var idsEmpresas = lancamentos.Select(i => i.IdEmpresa).Distinct();
				// Comparison is by CnpjCpf rather than id, so several company records with the
				// same document still pass.
				if (Cache.EmpresaCache.Empresas.Where(e => idsEmpresas.Contains(e.Id)).Select(e => e.CnpjCpf).Distinct().Count() > 1)
				{
					view.showInfo("Para esta operação, selecione apenas itens do mesmo contribuinte!");
					return;
				}

				view.showWaitCursor();

				var idEmpresa = idsEmpresas.First();
				var imoveis = Services.Imobilizado.ListaImoveisHabilitadosParaLancamentos(Login.SessionId, idEmpresa);

				view.showDefaultCursor();

				var selectableList = new ExtendedSelectableListFactory().Create(imoveis.Itens);

				var selecionado = view.SelecionaItem("Selecione o imóvel", selectableList);
				if (selecionado == null)
					return;

				// Carries the new property id, plus each entry's current client, property, id and
				// nature.
				var command = new VinculacaoDeImovelRuralCommand
				{
					IdImovelRural = selecionado.Id,
					Itens = new List<VinculacaoDeImovelRuralCommand.Item>()
				};

				foreach (var lancamento in lancamentos)
				{
					var item = new VinculacaoDeImovelRuralCommand.Item
					{
						IdClienteFornecedor = lancamento.IdClienteFornecedor,
						IdImovelRural = lancamento.IdImovelRural,
						IdLancamento = lancamento.IdLancamento,
						Natureza = lancamento.ValorEntrada == null ? "DEBITO" : "CREDITO"
					};

					command.Itens.Add(item);
				}

				view.showWaitCursor();
				RestClient.Post("IrpfAPI/LCDPR/VinculaLancamentosAImovelRural", command);

				// Instead of reloading, the local DTOs are patched and ResetBindings refreshes the
				// grid. ItemVM reads straight through to these same Item objects.
				foreach (var lancamento in lancamentos)
				{
					lancamento.IdImovelRural = selecionado.Id;
					lancamento.NomeDoImovelRural = selecionado.Caption;
				}

				Itens.ResetBindings();
			}
			catch (IndexOutOfRangeException ex)
			{
			}
			catch (Exception ex)
			{
				view.showMessage(ex);
			}
			finally
			{
				view.showDefaultCursor();
			}
		}

		public void AtribuiTipoDeDocumento(IEnumerable<int> indices)
		{
			try
			{
				if (!IsAtribuicaoDeTipoDeDocumentoHabilitada)
					throw new Exception("Sem permissão!");

				ValidadorDeIndices.Valida(indices);

				// The framing rows stay in this list; the patch loop below skips them through the
				// null Item check.
				var itensVM = indices.Select(i => Itens[i]).ToList();

				var lancamentos = itensVM.Where(i => i.Item != null).Select(i => i.Item).ToList();

				var idsLancamentos = lancamentos.Select(i => i.IdLancamento).ToArray();
				if (!idsLancamentos.Any())
					return;

				var selectableList = new ExtendedSelectableListFactory().Create(TipoDeDocumentoLCDPRVO.Tipos());

				var selecionado = view.SelecionaItem("Selecione o tipo de documento", selectableList);
				if (selecionado == null)
					return;

				var tipoDeDocumento = (TipoDeDocumentoLCDPRVO)selecionado.Objeto;

				view.showWaitCursor();
				Services.IRPFService.AtribuiTipoDeDocumentoALancamentosDoLCDPR(Login.SessionId, idsLancamentos, tipoDeDocumento.Codigo);

				foreach (var itemVM in itensVM)
					if (itemVM.Item != null)
						itemVM.Item.CodigoDoTipoDeDocumento = tipoDeDocumento.Codigo;

				Itens.ResetBindings();
			}
			catch (IndexOutOfRangeException iex)
			{
			}
			catch (Exception ex)
			{
				view.showMessage(ex);
			}
			finally
			{
				view.showDefaultCursor();
			}
		}

		/// <summary>
		/// Only the first selected row is edited, and framing rows are ignored.
		/// </summary>
		public void AlteraLancamento(IEnumerable<int> indices)
		{
			try
			{
				if (!IsAlteracaoHabilitada)
					throw new Exception("Sem permissão!");

				ValidadorDeIndices.Valida(indices, true);

				var itemVM = indices.Select(i => Itens[i]).First();

				if (itemVM is SaldoInicialVM || itemVM is SumarioVM)
					return;

				var item = itemVM.Item;

				view.showWaitCursor();
				var lancamento = Services.IRPFService.ConsultaLancamento(Login.SessionId, item.IdLancamento);
				view.showDefaultCursor();

				if (!view.EditaLancamentoFiscal(lancamento, !IsAlteracaoHabilitada))
					return;

				// Copies the edited values onto the existing DTO so the row refreshes without a
				// reload.
				adapta(lancamento, item);
				Itens.ResetBindings();
			}
			catch (ArgumentOutOfRangeException aex)
			{
			}
			catch (Exception ex)
			{
				view.showMessage(ex);
			}
			finally
			{
				view.showDefaultCursor();
			}
		}

		public void ExcluiLancamento(IEnumerable<int> indices)
		{
			try
			{
				if (!IsExclusaoHabilitada)
					throw new Exception("Sem permissão!");

				ValidadorDeIndices.Valida(indices, true);

				var itemVM = indices.Select(i => Itens[i]).First();

				if (itemVM is SaldoInicialVM || itemVM is SumarioVM)
					return;

				// Entries with an IdOrigem get a stronger warning before deletion.
				var msg = itemVM.Item.IdOrigem == null ?
					"Confirma a exclusão?" :
					"Lançamento originado na contabilidade gerencial. Confirma a exclusão?";

				if (!view.Confirma(msg))
					return;

				view.showWaitCursor();
				Services.IRPFService.ExcluiLancamento(Login.SessionId, itemVM.Item.IdLancamento);

				// The entry is removed from the book, the visible list and the autofilter's
				// original data, so a later filter or search does not bring it back. The summary
				// updates by itself because it reads Itens.
				livroCaixa.Itens.Remove(itemVM.Item);
				Itens.RemoveItem(itemVM);
				filterManager.Remove(itemVM);
			}
			catch (ArgumentOutOfRangeException aex)
			{
			}
			catch (Exception ex)
			{
				view.showMessage(ex);
			}
			finally
			{
				view.showDefaultCursor();
			}
		}

		public void ConsultaLancamentosContabeis(IEnumerable<int> indices)
		{
			try
			{
				ValidadorDeIndices.Valida(indices, true);

				var itemVM = indices.Select(i => Itens[i]).First();

				if (itemVM is SaldoInicialVM || itemVM is SumarioVM)
					return;

				var item = itemVM.Item;

				view.showWaitCursor();
				var lancamentosContabeis = Services.ContabilidadeGerencial.ListaLancamentosContabeisRelacionadasALancamentoFiscal(Login.SessionId, item.IdLancamento);
				view.showDefaultCursor();

				if (!lancamentosContabeis.Any())
					throw new Exception("Nenhum lançamento encontrado!");

				// A single result opens directly; otherwise the user picks one, and a null pick
				// means cancel.
				var lancamentoContabil = lancamentosContabeis.Length == 1 ? lancamentosContabeis.First() : view.SelecionaLancamentoContabil(lancamentosContabeis);
				if (lancamentoContabil == null)
					return;

				view.ApresentaLancamentoContabil(lancamentoContabil);
			}
			catch (ArgumentOutOfRangeException aex)
			{
			}
			catch (Exception ex)
			{
				view.showMessage(ex);
			}
			finally
			{
				view.showDefaultCursor();
			}
		}

		#endregion

		#region Autofilters

		/// <summary>
		/// Works on a clone of the filter manager so a cancelled dialog keeps the current filters.
		/// Once accepted, the clone is copied back and applied, and Itens is rebuilt from the
		/// filtered data. List events are suppressed during the rebuild and one reset is raised at
		/// the end.
		/// </summary>
		public void Filtra(string nomeDaPropriedade)
		{
			try
			{
				var clone = filterManager.Clone();

				var options = clone.GetOptions(nomeDaPropriedade);

				if (!view.SelecionaOpcoesDeAutoFiltro(options))
					return;

				view.showWaitCursor();

				FilterManager<ItemVM>.Copy(clone, filterManager);

				filterManager.ApplyFilters();

				Itens.RaiseListChangedEvents = false;

				Itens.Replace(filterManager.FilteredData.ToList());

				// The framing rows are added again because the filtered data never contains them.
				// The new summary gets Itens itself, so its totals cover only the filtered rows.
				Itens.InsertNewItem(0, new SaldoInicialVM());
				Itens.AddItem(new SumarioVM(Itens));

				Itens.RaiseListChangedEvents = true;
				Itens.ResetBindings();

				if (!string.IsNullOrWhiteSpace(textoParaBusca))
					pesquisaItens();
			}
			catch (Exception ex)
			{
				view.showMessage(ex);
			}
			finally
			{
				view.showDefaultCursor();
			}
		}

		public bool FiltroAtivado(string nomeDaPropriedade) => filterManager != null && filterManager.IsFiltered(nomeDaPropriedade);
		#endregion

		#region View methods

		public void EditaArquivo()
		{
			try
			{
				var fileName = view.SelecionaArquivo();
				if (fileName == null)
					return;

				view.EditaArquivo(fileName);
			}
			catch (Exception ex)
			{
				view.showMessage(ex);
			}
			finally
			{
				view.showDefaultCursor();
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// On failure the field is replaced with an empty LCDPRDTO, so it never keeps the previous
		/// filter's book.
		/// </summary>
		private void recuperaLivroCaixa()
		{
			try
			{
				view.showWaitCursor();

				livroCaixa = Services.IRPFService.ConsultaLCDPR(Login.SessionId, Filtro);
				livroCaixa.Denormaliza();
			}
			catch (Exception ex)
			{
				livroCaixa = new LCDPRDTO();
				view.showMessage(ex);
			}
			finally
			{
				view.showDefaultCursor();
			}
		}

		private void carregaLivroCaixa()
		{
			try
			{
				view.showWaitCursor();

				// Events are suppressed so the grid does not redraw once for every row added.
				Itens.RaiseListChangedEvents = false;

				Itens.ClearAll();

				Itens.AddItem(new SaldoInicialVM());

				foreach (var item in livroCaixa.Itens)
					Itens.AddItem(new ItemVM(item));

				Itens.AddItem(new SumarioVM(Itens));

				// Both framing rows return null for IdLancamento, and that is how they are kept
				// out of the filter manager.
				var itensExcetoSumarioESaldoInicial = Itens.Where(i => i.IdLancamento != null).ToList();

				// A reload discards every column filter before the new data is loaded.
				filterManager.ClearFilters();
				filterManager.ReplaceOriginalData(itensExcetoSumarioESaldoInicial);

				Itens.RaiseListChangedEvents = true;
				Itens.ResetBindings();

				if (!string.IsNullOrEmpty(textoParaBusca))
					pesquisaItens();
			}
			catch (Exception ex)
			{
				view.showMessage(ex);
			}
			finally
			{
				view.showDefaultCursor();
			}
		}

		/// <summary>
		/// Removes the summary before searching and appends a new one after, so Search never sees
		/// the old summary and the new one totals only the matching rows. The finally block turns
		/// events back on and resets bindings even when the search fails.
		/// </summary>
		private void pesquisaItens()
		{
			try
			{
				view.showWaitCursor();

				// Every rebuild in this class ends by appending a SumarioVM, so the last row is
				// the summary.
				Itens.RemoveItem(Itens.Last()); //sumário

				Itens.RaiseListChangedEvents = false;

				Itens.Search(TextoParaBusca);

				Itens.AddItem(new SumarioVM(Itens));

			}
			catch (Exception ex)
			{
				view.showMessage(ex);
			}
			finally
			{
				Itens.RaiseListChangedEvents = true;
				Itens.ResetBindings();
				view.showDefaultCursor();
			}
		}

		/// <summary>
		/// Picks the posting of the edited entry on the same side as the row: credit for entry rows
		/// and debit for exit rows. Among those it prefers one with the same property and client.
		/// If none matches, the item is left unchanged.
		/// </summary>
		private void adapta(LancamentoIRPFDTO lancamento, LCDPRDTO.Item item)
		{
			var partida = lancamento.Partidas
				.Where(p =>
					p.IdLancamento == item.IdLancamento &&
					((item.ValorEntrada != null && p.ValorCredito != null) || (item.ValorSaida != null && p.ValorDebito != null)))
				.OrderByDescending(p => p.IdImovelRural == item.IdImovelRural && p.IdClienteFornecedor == item.IdClienteFornecedor)
				.FirstOrDefault();

			if (partida == null)
				return;

			// An unchanged client keeps its current values without a cache lookup. Otherwise the
			// values come from the cache, and are null if the client is not found there.
			item.CnpjCpfDoClienteFornecedor = partida.IdClienteFornecedor == item.IdClienteFornecedor ? item.CnpjCpfDoClienteFornecedor : Cache.ClienteFornecedorCache.Consulta(partida.IdClienteFornecedor)?.CpfCnpj;
			item.NomeDoClienteFornecedor = partida.IdClienteFornecedor == item.IdClienteFornecedor ? item.NomeDoClienteFornecedor : Cache.ClienteFornecedorCache.Consulta(partida.IdClienteFornecedor)?.Nome;
			item.DataReferencia = lancamento.DataReferencia;
			item.Historico = lancamento.Historico;
			item.IdClienteFornecedor = partida.IdClienteFornecedor;
			item.IdImovelRural = partida.IdImovelRural;
			// The property name comes from the book's own ImoveisRurais list and is null when the
			// id is not in it.
			item.NomeDoImovelRural = livroCaixa.ImoveisRurais.FirstOrDefault(r => r.Id == partida.IdImovelRural)?.Nome;
			item.NumeroDocumento = lancamento.NumeroDocumento;
			item.ValorEntrada = partida.ValorCredito;
			item.ValorSaida = partida.ValorDebito;
		}
		#endregion
	}
}
