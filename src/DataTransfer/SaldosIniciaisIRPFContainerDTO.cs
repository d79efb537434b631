/*
 * Holds one company's opening balances at a reference date as a tree, where each Saldo has child
 * Saldos. Calcula walks the tree bottom-up and overwrites each non-leaf node's debit or credit
 * with the net of its children, while leaves keep their own values. SaldosSemHierarquia flattens
 * the tree in pre-order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class SaldosIniciaisIRPFContainerDTO
    {
        public int IdEmpresa { get; set; }
        public string NomeDaEmpresa { get; set; }
        public DateTime DataDeReferencia { get; set; }
        public List<Saldo> Saldos { get; set; } = new List<Saldo>();

        public IEnumerable<Saldo> SaldosSemHierarquia
        {
            get
            {
                var lista = new List<Saldo>();
                // A new list is built on each read, with each parent before its children, so later
                // changes to the tree show up on the next read.
                adicionaSemHierarquia(Saldos, lista);
                return lista;
            }
        }

        public void Calcula()
        {
            foreach (var saldo in Saldos)
                calcula(saldo);
        }

        private static void adicionaSemHierarquia(IEnumerable<Saldo> saldos, List<Saldo> lista)
        {
            foreach (var saldo in saldos)
            {
                lista.Add(saldo);
                adicionaSemHierarquia(saldo.Saldos, lista);
            }
        }

        private static void calcula(Saldo saldo)
        {
            if (!saldo.Saldos.Any())
                return;

            // Children are netted first, so a grandparent sums values its children have already
            // netted.
            foreach (var filho in saldo.Saldos)
                calcula(filho);

            var filhos = saldo.Saldos;
            // Nulls count as zero. Children with debits 100 and 30 and a credit of 50 give 80,
            // which is stored as debit 80 with the credit cleared. A net of -20 becomes credit 20,
            // and a net of zero clears both.
            var liquido = filhos.Sum(s => s.ValorDebito ?? 0) - filhos.Sum(s => s.ValorCredito ?? 0);

            if (liquido > 0)
            {
                saldo.ValorDebito = liquido;
                saldo.ValorCredito = null;
            }
            else if (liquido < 0)
            {
                saldo.ValorDebito = null;
                saldo.ValorCredito = -liquido;
            }
            else
            {
                saldo.ValorDebito = null;
                saldo.ValorCredito = null;
            }
        }

        public class Saldo
        {
            public string Classificacao { get; set; }
            public int CodigoReduzido { get; set; }
            public string Nome { get; set; }
            public int Grau { get; set; }
            public decimal? ValorDebito { get; set; }
            public decimal? ValorCredito { get; set; }
            public List<Saldo> Saldos { get; set; } = new List<Saldo>();
        }
    }
}
