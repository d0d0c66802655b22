/*
 * A plain list of category assessments that adds nothing to List behaviour.
 */
using System.Collections.Generic;

namespace Prinebex.Features.Data
{
    public class CeleiStandardy : List<OcenaKontroliZarzadczejKategoria>
    {
        public CeleiStandardy()
        {
        }
    }
}
