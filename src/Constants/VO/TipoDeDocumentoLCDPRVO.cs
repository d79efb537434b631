/*
 * Defines the closed set of LCDPR document types as integer code and name pairs, rebuilt on each
 * call to Tipos; Tipo finds one by its integer code.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    // Tipos de documento do LCDPR (registro Q100, campo TIPO_DOC)
    public class TipoDeDocumentoLCDPRVO
    {
        public int Codigo { get; }
        public string Nome { get; }

        private TipoDeDocumentoLCDPRVO(int codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }

        public static List<TipoDeDocumentoLCDPRVO> Tipos()
        {
            return new List<TipoDeDocumentoLCDPRVO>
            {
                new TipoDeDocumentoLCDPRVO(1, "Nota fiscal"),
                new TipoDeDocumentoLCDPRVO(2, "Fatura"),
                new TipoDeDocumentoLCDPRVO(3, "Recibo"),
                new TipoDeDocumentoLCDPRVO(4, "Contrato"),
                new TipoDeDocumentoLCDPRVO(5, "Folha de pagamento"),
                new TipoDeDocumentoLCDPRVO(6, "Outros"),
            };
        }

        public static TipoDeDocumentoLCDPRVO Tipo(int codigo)
        {
            // Yields null when no code matches, for example Tipo(0) or Tipo(7), so callers reading
            // Nome must handle that case.
            return Tipos().FirstOrDefault(t => t.Codigo == codigo);
        }
    }
}
