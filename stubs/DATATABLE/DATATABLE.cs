// Plain stand-in for the DATATABLE namespace: src only imports it (UIResult).
namespace DATATABLE
{
}
