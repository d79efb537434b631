/*
 * Unit tests for the Infra helpers, with no server involved. They cover the CPF, CNPJ and e-mail
 * validators, document and mask formatting, date parsing of typed text, and the searching and
 * sorting of ExtendedBindingList with fixed rows at the end.
 */
using System;
using Infra.Service;
using Infra.Type;
using Infra.TypeExtension;
using Xunit;

namespace SOLLANEX.Tests
{
    public class InfraTests
    {
        /// <summary>
        /// Covers a formatted valid CPF, the same digits with a wrong check digit, a CPF of
        /// repeated digits, and one with only ten digits.
        /// </summary>
        [Theory]
        [InlineData("529.982.247-25", true)]
        [InlineData("52998224724", false)]
        [InlineData("11111111111", false)]
        [InlineData("5299822472", false)]
        public void ValidadorDeCpfConfereOsDigitos(string cpf, bool valido) => Assert.Equal(valido, ValidadorDeCpf.Valida(cpf));

        /// <summary>
        /// Covers a formatted valid CNPJ, the same digits with a wrong final check digit, and an
        /// all-zero CNPJ.
        /// </summary>
        [Theory]
        [InlineData("11.222.333/0001-81", true)]
        [InlineData("11222333000180", false)]
        [InlineData("00000000000000", false)]
        public void ValidadorDeCnpjConfereOsDigitos(string cnpj, bool valido) => Assert.Equal(valido, ValidadorDeCnpj.Valida(cnpj));

        [Theory]
        [InlineData("ana@lima.com.br", true)]
        [InlineData("ana@lima", false)]
        [InlineData("ana lima@x.com", false)]
        public void ValidadorDeEmailConfereOFormato(string email, bool valido) => Assert.Equal(valido, ValidadorDeEmail.Valida(email));

        [Fact]
        public void FormataCnpjCpfECep()
        {
            Assert.Equal("529.982.247-25", "52998224725".FormataCnpjCpf());
            Assert.Equal("11.222.333/0001-81", "11222333000181".FormataCnpjCpf());
            Assert.Equal("75901-000", "75901000".Format("#####-###"));
        }

        /// <summary>
        /// The typed forms accepted are slashed dates, eight digits, six digits with a two-digit
        /// year, and a date followed by leftover mask placeholders.
        /// </summary>
        [Theory]
        [InlineData("31/12/2024")]
        [InlineData("31122024")]
        [InlineData("311224")]
        [InlineData("31/12/2024 __")]
        public void FormatAndParseAceitaOsFormatosDigitados(string texto) => Assert.Equal(new DateTime(2024, 12, 31), texto.FormatAndParse());

        /// <summary>
        /// An impossible date such as 31 February returns DateTime.MinValue rather than throwing.
        /// </summary>
        [Fact]
        public void FormatAndParseDeDataInvalidaEMinValue() => Assert.Equal(DateTime.MinValue, "31/02/2024".FormatAndParse());

        private class Linha
        {
            public string Nome { get; set; }
            public decimal Valor { get; set; }
        }

        /// <summary>
        /// The subclass lets the sort test build the row that has to stay last.
        /// </summary>
        private class Total : Linha { }

        [Fact]
        public void SearchFiltraSemAcentoEMantemOsItensFixosDoFim()
        {
            var lista = new ExtendedBindingList<Linha>();
            lista.AddItem(new Linha { Nome = "Adubação", Valor = 1234.5m });
            lista.AddItem(new Linha { Nome = "Semente", Valor = 10m });
            lista.AddItem(new Linha { Nome = "Total", Valor = 1244.5m });

            // The search ignores case and accents, and with no second argument the "Total" row is
            // filtered like any other.
            lista.Search("ADUBACAO");
            Assert.Equal("Adubação", Assert.Single(lista).Nome);
            // Matches the text "1.234,50" against the decimal 1234.5, so Valor is searched in its
            // formatted form.
            lista.Search("1.234,50");
            Assert.Single(lista);
            // With the second argument set to 1, the last row (Total) stays in the list even
            // though it does not match.
            lista.Search("semente", 1);
            Assert.Equal(new[] { "Semente", "Total" }, new[] { lista[0].Nome, lista[1].Nome });
            lista.Search("");
            Assert.Equal(3, lista.Count);
        }

        [Fact]
        public void SortAlternaAscendenteEDescendenteEMantemOTotalNoFim()
        {
            var lista = new ExtendedBindingList<Linha>();
            lista.AddItem(new Linha { Nome = "B", Valor = 2 });
            lista.AddItem(new Linha { Nome = "A", Valor = 1 });
            lista.AddItem(new Linha { Nome = "C", Valor = 3 });
            lista.AddItem(new Total { Nome = "Total", Valor = 6 });

            lista.Sort("Nome");
            Assert.Equal("A B C Total", string.Join(" ", System.Linq.Enumerable.Select(lista, l => l.Nome)));
            // Sorting the same column again reverses the order, while the Total instance stays
            // last in both orders.
            lista.Sort("Nome");
            Assert.Equal("C B A Total", string.Join(" ", System.Linq.Enumerable.Select(lista, l => l.Nome)));
        }
    }
}
