-- Sample client database for the Banco de Dados tab: MariaDB stands in for SQL Server and Oracle.
-- Connection string: Server=127.0.0.1;Port=3306;Database=zenroza_demo;User ID=zenroza;Password=zenroza
CREATE DATABASE IF NOT EXISTS zenroza_demo;
CREATE USER IF NOT EXISTS 'zenroza'@'127.0.0.1' IDENTIFIED BY 'zenroza';
CREATE USER IF NOT EXISTS 'zenroza'@'localhost' IDENTIFIED BY 'zenroza';
GRANT ALL ON zenroza_demo.* TO 'zenroza'@'127.0.0.1';
GRANT ALL ON zenroza_demo.* TO 'zenroza'@'localhost';
USE zenroza_demo;

DROP TABLE IF EXISTS marcacoes;
CREATE TABLE marcacoes (PIS VARCHAR(12), NSR VARCHAR(9), NumRep VARCHAR(17), DataMarcacao VARCHAR(10), HoraMarcacao VARCHAR(8), TimeZone VARCHAR(10));
INSERT INTO marcacoes VALUES
  ('011122233344', '000000001', '00004003650012345', '2026-12-01', '08:02:00', '-03:00'),
  ('022233344455', '000000002', '00004003650012345', '2026-12-02', '12:00:00', '-03:00'),
  ('011122233344', '000000003', '00004003650012345', '2026-12-05', '17:31:00', '-03:00');

DROP TABLE IF EXISTS colaboradores;
CREATE TABLE colaboradores (FirstName VARCHAR(50), LastName VARCHAR(50), FullName VARCHAR(100), Email VARCHAR(100), EmployerVAT VARCHAR(14),
  EmployerImportRef VARCHAR(20), EmployeeNumber VARCHAR(20), PersonalDocument VARCHAR(11), ActivateApp TINYINT(1), AdmissionDate DATE);
INSERT INTO colaboradores VALUES
  ('Ana', 'Souza', 'Ana Souza', 'ana@exemplo.com', '12345678000190', 'EX01', '1001', '11122233344', 1, '2024-03-01'),
  ('Bruno', 'Lima', 'Bruno Lima', 'bruno@exemplo.com', '12345678000190', 'EX01', '1002', '22233344455', 0, '2025-07-15');

DROP TABLE IF EXISTS justificativas;
CREATE TABLE justificativas (EmployeeNumber VARCHAR(20), EmployerImportRef VARCHAR(20), FromDate DATETIME, ToDate DATETIME,
  AllowanceTypeCode VARCHAR(10), AllowanceHours VARCHAR(5), AllowanceNote VARCHAR(200));
INSERT INTO justificativas VALUES
  ('1001', 'EX01', '2026-12-03 00:00:00', '2026-12-04 23:59:59', 'ATM', '08:00', 'Atestado médico');
