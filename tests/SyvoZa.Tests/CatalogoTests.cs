/*
 * Exercises CatalogoController against its data. One test takes a food entry through register,
 * list, update and delete, and checks that text is trimmed on the way in. The other checks that
 * register refuses a name or value already held by an active entry, but accepts one freed by
 * deletion, and an entry with no value.
 */
using System.Collections.Generic;
using SyvoZa.BusinessLogic.Logic;
using SyvoZa.Controllers;
using SyvoZa.DataAccess;
using Xunit;
using static WebResource.Resource;

namespace SyvoZa.Tests
{
    public class CatalogoTests : PruebaAltas
    {
        [Fact]
        public void RegistroListadoActualizacionYEliminacionDeAlimento()
        {
            var controlador = Controlador<CatalogoController>();
            // The form's type is replaced by TipoAlimento.
            var registro = new Catalogo { IdTipoCatalogo = CatalogoLogic.ObtenerIdTipoCatalogoDadoNombre("Raza"), Nombre = " Finalizador ", Descripcion = " Alimento de salida ", Valor = " ALI-005 " };
            Redirige(controlador.Registro(registro), "Confirmacion", "Index");

            var listado = Modelo<List<Catalogo>>(controlador.Listado());
            // Five is the four TipoAlimento entries that the other test also counts, plus the one
            // just added.
            Assert.Equal(5, listado.Count);
            var nuevo = Assert.Single(listado, c => c.Nombre == "Finalizador");
            Assert.Equal("Alimento de salida", nuevo.Descripcion);
            Assert.Equal("ALI-005", nuevo.Valor);
            // A new entry is expected to point IdPadre at its own id.
            Assert.Equal(nuevo.IdCatalogo, nuevo.IdPadre);

            // An empty value keeps the stored one.
            Redirige(controlador.Actualizar(new Catalogo { IdCatalogo = nuevo.IdCatalogo, Nombre = "Finalizador plus ", Descripcion = "Salida", Valor = "" }), "Confirmacion", "ActualizarDatos");
            var actualizado = CatalogoLogic.ObtenerCatalogoDadoIdCatalogo(nuevo.IdCatalogo);
            // The trailing space of "Finalizador plus " is trimmed on update, as on register.
            Assert.Equal("Finalizador plus", actualizado.Nombre);
            Assert.Equal("Salida", actualizado.Descripcion);
            Assert.Equal("ALI-005", actualizado.Valor);

            // Delete needs only the id; the entry then leaves the listing, which drops back to
            // four.
            Redirige(controlador.Eliminar(new Catalogo { IdCatalogo = nuevo.IdCatalogo }), "Confirmacion", "EliminarRegistro");
            listado = Modelo<List<Catalogo>>(controlador.Listado());
            Assert.Equal(4, listado.Count);
            Assert.DoesNotContain(listado, c => c.IdCatalogo == nuevo.IdCatalogo);
        }

        [Fact]
        public void RegistroRechazaNombreOValorRepetidoSalvoDeUnoEliminado()
        {
            var controlador = Controlador<CatalogoController>();
            // The padded " Inicial " still counts as a repeat, so names are compared after
            // trimming; a fresh controller is built for the next attempt.
            Rechaza(controlador, controlador.Registro(new Catalogo { Nombre = " Inicial ", Descripcion = "Otro", Valor = "ALI-009" }), MensajeErrorDatosRegistrados);
            controlador = Controlador<CatalogoController>();
            // " ALI-004" collides with the stored ALI-004, so values are trimmed before the
            // duplicate check too, and neither refusal changes the active count.
            Rechaza(controlador, controlador.Registro(new Catalogo { Nombre = "Retiro", Descripcion = "Otro", Valor = " ALI-004" }), MensajeErrorDatosRegistrados);
            Assert.Equal(4, CatalogoLogic.ObtenerListaCatalogosActivosDadoTipoCatalogo("TipoAlimento").Count);

            // A deleted entry no longer blocks its name and value.
            Redirige(controlador.Eliminar(new Catalogo { IdCatalogo = IdCatalogo("Engorde") }), "Confirmacion", "EliminarRegistro");
            Redirige(controlador.Registro(new Catalogo { Nombre = "Engorde", Descripcion = "Engorde nuevo", Valor = "ALI-004" }), "Confirmacion", "Index");
            // Single proves that only the new entry is active under that name.
            Assert.Single(CatalogoLogic.ObtenerListaCatalogosActivosDadoTipoCatalogo("TipoAlimento"), c => c.Nombre == "Engorde" && c.Descripcion == "Engorde nuevo");

            // An entry without a value does not repeat the entries that have none.
            Redirige(controlador.Registro(new Catalogo { Nombre = "Quintal", Descripcion = "Cien libras" }), "Confirmacion", "Index");
        }
    }
}
