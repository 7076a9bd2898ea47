-- Episerver.Marketing.Connector.MSDynamics 4.1.0
-- The connector keeps its instances' settings in the Marketing Connector framework's store; this version
-- adds no table of its own.
PRINT 'Episerver.Marketing.Connector.MSDynamics schema 4.1.0'
