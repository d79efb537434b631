/*
 * Describes an account in a tree-shaped IRPF chart: IdContaMae points to the parent account, and
 * when it is null the account has no parent. Copia and Clona copy every field, TimeStamp included.
 */
namespace DataTransfer.DTO
{
    public class ContaIRPFDTO
    {
        public int Id { get; set; }
        public int? IdContaMae { get; set; }
        public string Classificacao { get; set; }
        public int CodigoReduzido { get; set; }
        public string Nome { get; set; }
        public int Grau { get; set; }
        public string Natureza { get; set; }
        public string GrupoDoDRE { get; set; }
        public bool Ativa { get; set; }
        public string ClassificacaoDestino { get; set; }
        public long TimeStamp { get; set; }

        /// <summary>
        /// Overwrites every property of destino. All of them are value types or strings, so the two
        /// objects share no mutable state afterward.
        /// </summary>
        public static void Copia(ContaIRPFDTO origem, ContaIRPFDTO destino)
        {
            destino.Id = origem.Id;
            destino.IdContaMae = origem.IdContaMae;
            destino.Classificacao = origem.Classificacao;
            destino.CodigoReduzido = origem.CodigoReduzido;
            destino.Nome = origem.Nome;
            destino.Grau = origem.Grau;
            destino.Natureza = origem.Natureza;
            destino.GrupoDoDRE = origem.GrupoDoDRE;
            destino.Ativa = origem.Ativa;
            destino.ClassificacaoDestino = origem.ClassificacaoDestino;
            destino.TimeStamp = origem.TimeStamp;
        }

        /// <summary>
        /// Returns an independent copy that can be edited or thrown away without touching the
        /// original.
        /// </summary>
        public ContaIRPFDTO Clona()
        {
            var clone = new ContaIRPFDTO();
            Copia(this, clone);
            return clone;
        }
    }
}
