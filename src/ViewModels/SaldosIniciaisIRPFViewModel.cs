/*
 * Edits opening IRPF balances held in a SaldosIniciaisIRPFContainerDTO. On first read, Detalhes
 * flattens the container's nested Saldo tree into grid rows, parents before children. Any later
 * list change makes the container recalculate through Calcula. Detalhe rows write debit and credit
 * straight into their Saldo, and setting a positive amount on one side clears the other. Salva
 * sends the whole container to IRPFService and closes the view with true; any error is shown by
 * the view and leaves it open.
 */
using DataTransfer.DTO;
using Facilities.classes;
using GRBase.generico;
using GRBase.viewModel;
using Infra.Type;
using Infra.TypeExtension;
using System;
using System.ComponentModel;
using System.Linq;
using WebserviceClients.Services;

namespace SOLLANEX.ViewModels
{
    public class SaldosIniciaisIRPFViewModel : VmBase
    {
        private readonly IView view;
        /// <summary>
        /// Shared with every Detalhe through its Saldo objects and changed in place, so Salva sends
        /// exactly what the rows edited.
        /// </summary>
        private readonly SaldosIniciaisIRPFContainerDTO container;

        private ExtendedBindingList<Detalhe> detalhes;

        private int? maiorGrau;

        private bool modoConsulta;

        /// <summary>
        /// Built once on first read. ListChanged is attached only after filling, so the initial Add
        /// calls do not trigger container.Calcula.
        /// </summary>
        public ExtendedBindingList<Detalhe> Detalhes
        {
            get
            {
                if (detalhes!=null)
                {
                    return detalhes;
                }

                detalhes = new ExtendedBindingList<Detalhe>();

                foreach(var d in container.Saldos)
                {
                    criaDetalhe(d);
                }

                detalhes.ListChanged += detalhes_ListChanged;

                return detalhes;
            }
        }

        public bool IsModoConsulta
        {
            get
            { 
                return modoConsulta;
            }
            private set
            {
                if (modoConsulta == value)
                {
                    return;
                }

                modoConsulta = value;
                notify(nameof(IsModoConsulta));
            }
        }

        public string NomeDaEmpresa => container.NomeDaEmpresa;

        /// <summary>
        /// DateTime.MinValue shows as an empty string. The setter parses text with FormatAndParse
        /// and skips the update when the formatted text is unchanged.
        /// </summary>
        public string DataDeReferencia
        {
            get =>
                container.DataDeReferencia != DateTime.MinValue
                    ? container.DataDeReferencia.ToString("dd/MM/yyyy")
                    : String.Empty;

            set
            {
                if (string.Equals(DataDeReferencia, value))
                {
                    return;
                }

                container.DataDeReferencia = value.FormatAndParse();
                notify(nameof(DataDeReferencia));
            }
        }

        /// <summary>
        /// Deepest grade among the flat saldo list, cached after the first read. Rows above this
        /// grade are synthetic accounts.
        /// </summary>
        public int MaiorGrau
        {
            get
            {
                if (maiorGrau != null)
                {
                    return maiorGrau.Value;
                }

                maiorGrau = container.SaldosSemHierarquia.Max(s => s.Grau);

                return maiorGrau.Value;
            }
        }

        public SaldosIniciaisIRPFViewModel(IView view, SaldosIniciaisIRPFContainerDTO container, bool isModoConsulta)
        {
            this.view = view;
            this.container = container;

            IsModoConsulta = isModoConsulta;
        }

        public void Salva()
        {
            try
            {
                view.showWaitCursor();

                IRPFService.SalvaSaldosIniciaisIRPF(Login.SessionId, container);

                view.Fecha(true);
            }
            catch (Exception e)
            {
                view.showMessage(e);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        /// <summary>
        /// Adds the saldo, then recurses into its children, giving pre-order rows. For a grade 1
        /// saldo with children A and B, where A has child A1, the order is parent, A, A1, B. A null
        /// or empty child list ends the recursion.
        /// </summary>
        private void criaDetalhe(SaldosIniciaisIRPFContainerDTO.Saldo saldo)
        {
            var isContaSintetica = saldo.Grau < MaiorGrau;
            detalhes.Add(new Detalhe(saldo, isContaSintetica));
            
            if ( saldo.Saldos == null || !saldo.Saldos.Any())
            {
                return;
            }

            foreach (var s in saldo.Saldos)
            {
                criaDetalhe(s);
            }


        }

        private void detalhes_ListChanged(object sender, ListChangedEventArgs e)
        {
            // List notifications are switched off while the container recalculates, so changes
            // during Calcula do not re-enter this handler, then switched back on.
            detalhes.RaiseListChangedEvents = false;

            container.Calcula();
             
            detalhes.RaiseListChangedEvents = true;
        }

        public class Detalhe : VmBase
        {
            private readonly SaldosIniciaisIRPFContainerDTO.Saldo saldo;

            private readonly bool isContaSintetica;

            public string Classificacao => saldo.Classificacao;

            /// <summary>
            /// Blank in the grid when the code is 0 or when the account is synthetic, so only leaf
            /// accounts show a reduced code.
            /// </summary>
            public int? CodigoReduzido
            {
                get
                {
                    if (saldo.CodigoReduzido == 0)
                    {
                        return null;
                    }

                    if (isContaSintetica)
                    {
                        return null;
                    }

                    return saldo.CodigoReduzido;
                }
            }

            /// <summary>
            /// Indents six spaces for each grade beyond the first, so a grade 3 name gets 12
            /// spaces.
            /// </summary>
            public string Nome => saldo.Grau != 1 ? new string(' ', 6 * (saldo.Grau - 1)) + saldo.Nome : saldo.Nome;

            public decimal? ValorDebito
            {
                // A stored zero is shown as empty.
                get => saldo.ValorDebito == 0 ? null : saldo.ValorDebito;
                set
                {
                    if (Equals(ValorDebito, value))
                    {
                        return;
                    }

                    saldo.ValorDebito = value;

                    // Only a positive debit clears the credit. With credit 100, setting debit to
                    // 50 makes credit null, while setting debit to 0 or a negative value leaves
                    // the credit as it is.
                    if (saldo.ValorDebito > 0)
                    {
                        saldo.ValorCredito = null;
                        notify("ValorCredito");
                    }

                    notify(nameof(ValorDebito));
                }
            }

            public decimal? ValorCredito
            {
                get => saldo.ValorCredito == 0 ? null : saldo.ValorCredito;
                set
                {
                    if (Equals(ValorCredito, value))
                    {
                        return;
                    }

                    saldo.ValorCredito = value;

                    if (saldo.ValorCredito > 0)
                    {
                        saldo.ValorDebito = null;
                        notify("ValorDebito");
                    }

                    notify(nameof(ValorCredito));

                }
            }

            public bool IsContaSintetica => isContaSintetica;

            public Detalhe(SaldosIniciaisIRPFContainerDTO.Saldo saldo, bool isContaSintetica)
            {
                this.saldo = saldo;
                this.isContaSintetica = isContaSintetica;
            }
        }
    }
}
